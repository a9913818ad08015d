/*
 * Puts sprites from the current level's asset bundle onto scene renderers when the scene starts.
 * It first unloads the previously stored local-scene bundle. For the first two levels it loads the
 * bundle from the app package; for other levels it uses the bundle from AssetsController's pending
 * load request. Each listed renderer then gets the sprite at its configured index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BundleImporter : MonoBehaviour
{
    private Sprite[] bundleSprites;
    public List<SpritesReference> spriteReferences = new List<SpritesReference>();
    public GameObject[] hiddenObjectsInThisGame;

    [System.Serializable]
    public class SpritesReference
    {
        public SpriteRenderer spriteRef;
        public int bundleSpriteId;
    }

    void Start()
    {
        if (AssetsController.Instance.bundleForLocalScenes != null)
        {
            // Unload(true) also unloads assets already taken from the bundle, not just the bundle
            // itself.
            AssetsController.Instance.bundleForLocalScenes.Unload(true);
        }

        if (GeneralSettings.currentLevel < 2)
        {
            // currentLevel 0 loads "Level 1.unity3d" from the assets folder inside the APK.
            AssetsController.Instance.bundleForLocalScenes = AssetBundle.LoadFromFile("jar:file://" + Application.dataPath +
                        "!/assets/" + "Level " + (GeneralSettings.currentLevel + 1) + ".unity3d");

            bundleSprites = AssetsController.Instance.bundleForLocalScenes.LoadAllAssets<Sprite>();
        }
        else
        {
            // Assumes the scene bundle request has already finished, as its assetBundle is read at
            // once.
            bundleSprites = AssetsController.Instance.sceneBundleLoadRequest.assetBundle.LoadAllAssets<Sprite>();
        }

        foreach (SpritesReference reference in spriteReferences)
        {
            reference.spriteRef.sprite = bundleSprites[reference.bundleSpriteId];
        }
    }
}
