/*
 * Gives each customer object a random color at start, picked from a fixed list of eight colors.
 */
using System;
using UnityEngine;

public class Customer : MonoBehaviour
{
    private Color[] RandomColorList = new Color[]
    {
        Color.black,
        Color.blue,
        Color.red,
        Color.cyan,
        Color.green,
        Color.magenta,
        Color.yellow,
        Color.gray
    };

    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
        GetComponent<Renderer>().material.color = RandomColorList[UnityEngine.Random.Range(0, RandomColorList.Length)];
    }

    void Update()
    {
    }
}
