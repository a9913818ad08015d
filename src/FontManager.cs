/*
 * Persistent singleton holding the normal and Thai font sets; the static accessors read whichever
 * instance survived Awake.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
    private static FontManager instance = null;
    public static FontManager Instance { get; private set; }

    public Font[] normalFonts;
    public Font[] thaiFonts;

    /// <summary>
    /// These throw if no FontManager has run Awake yet, since Instance is still null.
    /// </summary>
    public static Font[] NormalFonts { get { return Instance.normalFonts; } }
    public static Font[] ThaiFonts { get { return Instance.thaiFonts; } }

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }
}
