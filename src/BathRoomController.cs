/*
 * Loops the bath room particle effect while the object is enabled. A DOTween sequence waits five
 * seconds, plays, waits five more, stops, and repeats without end. Disabling kills it by its
 * target.
 */
using DG.Tweening;
using UnityEngine;
public class BathRoomController : MonoBehaviour
{
    
    public GameObject BathRoomEffect;

    ParticleSystem ps;
    //将会一直重复播放动画
    private void OnEnable()
    {
        ps = BathRoomEffect.GetComponentInChildren<ParticleSystem>();
        ps.Stop();
        DOTween.Sequence().AppendInterval(5).AppendCallback(() => {
            ps.Play();
        }).AppendInterval(5).AppendCallback(() => { ps.Stop(); }).SetLoops(-1).SetTarget(this);
    }


    //关闭动画
    private void OnDisable()
    {
        DOTween.Kill(this, false);
        
    }
}
