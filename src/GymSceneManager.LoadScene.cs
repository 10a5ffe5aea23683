/*
 * Builds the scene for the current world and part. It loads the part prefab, spawns every
 * equipment piece hidden at its layout position, and swaps some for higher-level prefabs according
 * to gymEquipmentLevel. It then wires the air conditioner, bathroom and energy drink objects with
 * effects and controllers, and bounces the first gymCustomerCapacity pieces into view.
 * equipmentGameObjectList has to be filled before the upgrade calls and the reveal loop index into
 * it. emptyEquipmentList, the facility references and swimHouseMaterial are fields that this
 * method resets for the new part.
 */
using UnityEngine;
using DG.Tweening;
public partial class GymSceneManager : MonoBehaviour
{
    #region mono
    void LoadScene()
    {
        // The path comes from the indexes, so world 2, part 1 loads "Prefabs/Scene/world2_part1",
        // and SetParent with false keeps the prefab's local transform.
        currentSceneGameObject = Instantiate(Resources.Load("Prefabs/Scene/world" + CurrentWorldIndex + "_part" + CurrentPartIndex)) as GameObject;
        currentSceneGameObject.transform.SetParent(SceneRootTransform, false);

        // Cleared first so a part without a swim-house renderer does not keep the material of the
        // previous part.
        swimHouseMaterial = null;
        if (currentSceneGameObject.GetComponent<WorldPartController>() && currentSceneGameObject.GetComponent<WorldPartController>().SwimHouseRenderer)
        {
            // Cloning the shared material gives this part its own copy, so later edits leave the
            // asset untouched.
            swimHouseMaterial = Instantiate(currentSceneGameObject.GetComponent<WorldPartController>().SwimHouseRenderer.sharedMaterial);
            currentSceneGameObject.GetComponent<WorldPartController>().SwimHouseRenderer.material = swimHouseMaterial;
        }
        // Part 0 gets 6 slots, part 1 gets 12 and part 2 gets 18.
        int equipmentCount = (CurrentPartIndex + 1) * 6;
        equipmentGameObjectList.Clear();
        for (int i = 0; i < equipmentCount; i++)
        {
            // The layout maps slot i to an entry in this world's occurrence queue, and world
            // indexes start at 1, hence the minus one.
            EquipmentType equipmentType= (EquipmentType)ConstDefine.EquipmentOccurQueue[CurrentWorldIndex - 1][ConstDefine.EquipmentLayout[CurrentPartIndex][i]];

            // Every piece starts from its level-1 prefab, named with the suffix "1".
            GameObject equipment = Instantiate(Resources.Load(GetPrefabNameByEquipmentType(equipmentType) + "1")) as GameObject;
            equipment.transform.SetParent(currentSceneGameObject.transform, false);
            equipment.transform.localPosition = equipmentPositionList[CurrentPartIndex][i];

            // Per-type offsets and rotations fit each prefab to its slot, and most types are
            // lifted 0.06 on y.
            switch (equipmentType)
            {
                case EquipmentType.BarBell:
                    equipment.transform.localPosition += new Vector3(0f, 0.48f, -0.58f);
                    break;
                case EquipmentType.RunningMachine:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    break;
                case EquipmentType.YogaMat:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    equipment.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    break;
                case EquipmentType.Bicycle:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    break;
                case EquipmentType.Trampoline:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    equipment.transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
                    break;
                case EquipmentType.KettleBell:
                    equipment.transform.localPosition += new Vector3(0f, 0.03f, -0.5f);
                    break;
                case EquipmentType.DeclineBench:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    break;
                case EquipmentType.HulaHoop:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    break;
                case EquipmentType.PecDesk:
                    equipment.transform.localPosition += new Vector3(0f, 0.06f, 0);
                    // An animator speed of 0 holds the pec desk in its current pose.
                    equipment.transform.GetComponent<Animator>().speed = 0;
                    break;
                case EquipmentType.BoxingBag:
                    equipment.transform.localPosition += new Vector3(1.7f, 0.06f, 0);
                    break;
                default:
                break;
            }
            // Pieces stay hidden until the reveal loop below or other code activates them.
            equipment.SetActive(false);
            equipmentGameObjectList.Add(equipment);
        }


        // At level 30, i runs from 0 to 5, so the first 6 entries of NewEquipmentSequence[3]
        // become level 2.
        if (gymEquipmentLevel > 24 && gymEquipmentLevel <= 48)
        {
            for (int i = 0; i + 24 < gymEquipmentLevel; i++)
            {
                ReplaceEquipmentWithHighLevel(ConstDefine.NewEquipmentSequence[3][i], 2);
            }
        }
        else if (gymEquipmentLevel > 48)
        {
            for (int i = 0; i + 48 < gymEquipmentLevel; i++)
            {
                ReplaceEquipmentWithHighLevel(ConstDefine.NewEquipmentSequence[3][i], 3);
            }
            // At level 60, the loop above makes entries 0 to 11 level 3, and this loop walks i
            // from 71 down to 60, making entries 23 down to 12 level 2.
            for (int i = 71; i >= gymEquipmentLevel; i--)
            {
                ReplaceEquipmentWithHighLevel(ConstDefine.NewEquipmentSequence[3][i - 48], 2);
            }
        }
        // These child paths must exist in the part prefab, or reading gameObject throws.
        airConditionerGameObject = currentSceneGameObject.transform.Find("Others/AirConditioner").gameObject;
        bathRoomGameObject = currentSceneGameObject.transform.Find("Others/BathRoom").gameObject;
        energyDrinkGameObject = currentSceneGameObject.transform.Find("Others/EnergyDrink").gameObject;

        // The first child is the door holder, and its own first child is the door the controller
        // moves.
        var energyDrinkDoorTransform = energyDrinkGameObject.transform.GetChild(0);
        var energyDrinkController = energyDrinkDoorTransform.gameObject.AddComponent<EnergyDrinkController>();
        energyDrinkController.DoorTransform = energyDrinkDoorTransform.GetChild(0);

        var energyDrinkLightEffect = Instantiate(Resources.Load("Prefabs/Effect/EnergyDrinkLightEffect")) as GameObject;
        energyDrinkLightEffect.transform.SetParent(energyDrinkDoorTransform, false);
        energyDrinkController.LightGameObject = energyDrinkLightEffect;

        // Each air-conditioner child gets its own effect instance.
        for (int i = 0; i < airConditionerGameObject.transform.childCount; i++)
        {
            var AirConditioner = Instantiate(Resources.Load("Prefabs/Effect/AirConditionEffect")) as GameObject;
            AirConditioner.transform.SetParent(airConditionerGameObject.transform.GetChild(i), false);
        }


        var bathRoomDoorTransform = bathRoomGameObject.transform.GetChild(0);
        var bathRoomEffect = Instantiate(Resources.Load("Prefabs/Effect/BathRoomEffect")) as GameObject;
        bathRoomEffect.transform.SetParent(bathRoomDoorTransform, false);
        var bathRoomController = bathRoomDoorTransform.gameObject.AddComponent<BathRoomController>();
        bathRoomController.BathRoomEffect = bathRoomEffect;


        emptyEquipmentList.Clear();
        // Every index read from the sequence must be below equipmentCount, or the list lookup
        // throws.
        for (int i = 0; i < gymCustomerCapacity; i++)
        {
            int equipmentIndex = ConstDefine.NewEquipmentSequence[CurrentPartIndex][i];
            emptyEquipmentList.Add(equipmentIndex);
            equipmentGameObjectList[equipmentIndex].SetActive(true);
            // The target scale is saved before it is zeroed, and the tween then grows the piece
            // back to it over 0.5 seconds.
            var scale = equipmentGameObjectList[equipmentIndex].transform.localScale;
            equipmentGameObjectList[equipmentIndex].transform.localScale = Vector3.zero;
            equipmentGameObjectList[equipmentIndex].transform.DOScale(scale, 0.5f).SetEase(Ease.OutBounce);
        }

        // Facilities are only switched on here, each when its saved level is above zero.
        if (saveData.AirConditionLevel > 0)
        {
            airConditionerGameObject.SetActive(true);
        }
        if (saveData.EnergyDrinkLevel > 0)
        {
            energyDrinkGameObject.SetActive(true);
        }
        if (saveData.BathRoomLevel > 0)
        {
            bathRoomGameObject.SetActive(true);
        }
        // The manager, unlike the facilities, is set both on and off from its level.
        ManagerManGameObject.SetActive(saveData.ManagerLevel > 0);

        // The car system is stopped first and restarted for every world except world 5.
        StopCarSystem();
        if (CurrentWorldIndex!=5)
        {
            StartCarSystem();
        }

        // This needs the swim timer to have run out and the saved TotalLevel1, which defaults to
        // 1, to be at least 4.
        if (swimTimeToNextOpen <= 0 && PlayerPrefs.GetInt("TotalLevel1", 1) >= 4)
        {
            ShowSwimmingPoolReady();
        }

        WaitLinePlateText.transform.parent.gameObject.SetActive(true);

        UpdateMainTaskAndAchievementStatus();

        CounterManager.SendEvent(CounterEventType.CustomerHeader, 0);
    }
    #endregion
}
