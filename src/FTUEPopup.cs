using UnityEngine.UI;

/// <summary>
/// Tutorial popup; its callers write the localized hint into _TextPopup after showing it.
/// </summary>
public class FTUEPopup : GenericPopup
{
    public Text _TextPopup;
}
