using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;

/// <summary>
/// Loads sprites and sprite atlases of the asset bundles (theme folders, "cardset",
/// "botprofileimages"). The bundles' art is not shipped with the game's scripts, so every request
/// is answered at once with a blank placeholder named as asked, kept per bundle so that the same
/// request gives the same object again. The callback is always called.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    static ResourceManager sInstance;

    public int _PlaceholderSize = 4;

    private Dictionary<string, Sprite> mDictSprites = new Dictionary<string, Sprite>();
    private Dictionary<string, SpriteAtlas> mDictAtlases = new Dictionary<string, SpriteAtlas>();

    public static ResourceManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (sInstance != this)
        {
            Destroy(gameObject);
        }
    }

    public IEnumerator GetSprite(string aBundleName, string aSpriteName, UnityAction<Sprite> aCallback)
    {
        string lKey = aBundleName + "/" + aSpriteName;
        Sprite lSprite;
        if (!mDictSprites.TryGetValue(lKey, out lSprite))
        {
            Texture2D lTexture = new Texture2D(_PlaceholderSize, _PlaceholderSize);
            lSprite = Sprite.Create(lTexture, new Rect(0, 0, _PlaceholderSize, _PlaceholderSize), new Vector2(0.5f, 0.5f));
            lSprite.name = aSpriteName;
            mDictSprites.Add(lKey, lSprite);
        }
        aCallback(lSprite);
        yield break;
    }

    public IEnumerator GetAtlas(string aBundleName, string aAtlasName, UnityAction<SpriteAtlas> aCallback)
    {
        string lKey = aBundleName + "/" + aAtlasName;
        SpriteAtlas lAtlas;
        if (!mDictAtlases.TryGetValue(lKey, out lAtlas))
        {
            lAtlas = new SpriteAtlas();
            lAtlas.name = aAtlasName;
            mDictAtlases.Add(lKey, lAtlas);
        }
        aCallback(lAtlas);
        yield break;
    }
}
