/*
 * Stores the in-app product list as a ScriptableObject asset that can be created from the editor
 * menu, and loads item icons from Resources at InAppItemIcons/<type>/<id>. When the requested id
 * is missing, it falls back to image 1 of the same type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
[System.Serializable, CreateAssetMenu(fileName = "IAPProductsData", menuName = "IAPProductsData", order = 1)]
public class IAPProductsData : ScriptableObject
{
    public List<IAPProduct> _IAPPorductList = new List<IAPProduct>();

    public Sprite GetIconSprite(string aItemType, int aImageId)
    {
        // PET_FOOD and PET_XP use the TREATS icons
        if (aItemType == "PET_FOOD" || aItemType == "PET_XP") {
            aItemType = "TREATS";
        }

        string path = "InAppItemIcons/" + aItemType  + "/" + aImageId;

        Sprite sprite = Resources.Load<Sprite>(path);

        if (sprite == null) {
            // If image 1 also does not exist, the method returns null.
            sprite = Resources.Load<Sprite>("InAppItemIcons/" + aItemType + "/" + 1);
        }

        return sprite;
    }
}
