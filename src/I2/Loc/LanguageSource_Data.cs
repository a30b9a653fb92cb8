/*
 * Declares localization enums and an interface that loads an asset of a given type from a bundle
 * path.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
    /// <summary>
    /// Values are distinct powers of two.
    /// </summary>
    public enum eLanguageDataFlags : int { DISABLED = 1, KEEP_LOADED = 2, NOT_LOADED = 4 }
    public enum TranslationFlag : byte { Normal=1, AutoTranslated=2 }
    public enum ePluralType : int { Zero = 0, One, Two, Few, Many, Plural }

    public interface IResourceManager_Bundles
    {
        UnityEngine.Object LoadFromBundle(string path, Type assetType);
    }

	public enum eSpreadsheetUpdateMode : int { None = 0, Replace = 1, Merge = 2, AddNewTerms = 3}
}
