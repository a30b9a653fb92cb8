// Replacement for I2 Localization's LanguageSource: a scene component that registers its terms with LocalizationManager.
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSource : MonoBehaviour
    {
        public LanguageSourceData SourceData = new LanguageSourceData();

        void Awake()
        {
            LocalizationManager.AddSource(SourceData);
        }

        void OnDestroy()
        {
            LocalizationManager.RemoveSource(SourceData);
        }
    }
}
