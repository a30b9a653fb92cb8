using System;

// One row of ThemeOrderData.json: the theme played at that level.
[Serializable]
public class ThemeOrderData
{
    public string _ThemeName;
}
