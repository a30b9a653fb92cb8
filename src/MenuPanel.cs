using UnityEngine;

/// <summary>
/// This class performs FadeIn/ FadeOff animation on Food Panels
/// </summary>
public class MenuPanel : FoodPanelBase
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
