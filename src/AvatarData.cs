/*
 * Holds the player's name, avatar style choices and colour indices, and converts them to and from
 * a JSON object keyed by short names. The constructor first sets the default look, then overwrites
 * every field from the node when one is given. Save writes the same ten keys the constructor
 * reads, so a saved avatar loads back with the same values.
 */
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The player's profile look and name. Hair styles 0-2 are male and 3-5 female; lips styles 0-2
/// are beards (coloured from COLOR_HAIR) and 3-5 lips (from COLOR_LIPS); idxGlasses -1 means no
/// glasses; torso styles run 0-3. The colour indices select entries of the palettes below.
/// </summary>
public class AvatarData
{
    /// <summary>
    /// Eight skin tones picked by idxColorSkin; ProfileDialog gets one colour image per entry, so
    /// its image count follows this length.
    /// </summary>
    public static Color[] COLOR_SKINS = new Color[]
    {
        new Color32(255, 224, 196, 255),
        new Color32(241, 194, 158, 255),
        new Color32(224, 172, 127, 255),
        new Color32(198, 134, 90, 255),
        new Color32(161, 102, 64, 255),
        new Color32(128, 78, 48, 255),
        new Color32(94, 58, 38, 255),
        new Color32(66, 41, 28, 255),
    };
    /// <summary>
    /// Hair colours picked by idxColorHair, and also the colours of the beard lips styles 0-2.
    /// </summary>
    public static Color[] COLOR_HAIR = new Color[]
    {
        new Color32(35, 28, 24, 255),
        new Color32(89, 58, 36, 255),
        new Color32(150, 101, 55, 255),
        new Color32(224, 188, 118, 255),
        new Color32(178, 62, 32, 255),
        new Color32(160, 160, 160, 255),
        new Color32(60, 90, 200, 255),
        new Color32(200, 60, 150, 255),
    };
    /// <summary>
    /// Torso colours picked by idxColorTorso.
    /// </summary>
    public static Color[] COLOR_TORSO = new Color[]
    {
        new Color32(47, 138, 222, 255),
        new Color32(221, 59, 59, 255),
        new Color32(117, 186, 36, 255),
        new Color32(255, 210, 0, 255),
        new Color32(40, 40, 40, 255),
        new Color32(235, 235, 235, 255),
        new Color32(255, 140, 0, 255),
        new Color32(140, 70, 200, 255),
    };
    /// <summary>
    /// Lip colours for the lips styles 3-5, picked by idxColorLips.
    /// </summary>
    public static Color[] COLOR_LIPS = new Color[]
    {
        new Color32(196, 92, 92, 255),
        new Color32(220, 40, 60, 255),
        new Color32(150, 30, 50, 255),
        new Color32(232, 128, 150, 255),
        new Color32(170, 90, 70, 255),
        new Color32(120, 40, 90, 255),
        new Color32(255, 100, 120, 255),
        new Color32(90, 30, 30, 255),
    };

    public string playerName;
    public bool isFemale;
    public int idxHair;
    public int idxLips;
    /// <summary>
    /// -1 means no glasses; any other value selects a glasses style.
    /// </summary>
    public int idxGlasses;
    public int idxTorso;
    public int idxColorSkin;
    public int idxColorHair;
    public int idxColorTorso;
    public int idxColorLips;

    /// <summary>
    /// Null data gives the default look: a male avatar without glasses, first style and colour of
    /// everything.
    /// </summary>
    public AvatarData(JSONNode data)
    {
        playerName = "PLAYER";
        isFemale = false;
        idxHair = 0;
        idxLips = 0;
        idxGlasses = -1;
        idxTorso = 0;
        idxColorSkin = 0;
        idxColorHair = 0;
        idxColorTorso = 0;
        idxColorLips = 0;

        // With a node, every field takes the node's value, so the defaults above survive only when
        // data is null.
        if (data != null)
        {
            // The node converts to a string here.
            playerName = data["name"];
            isFemale = data["female"].AsBool;
            idxHair = data["hair"].AsInt;
            idxLips = data["lips"].AsInt;
            idxGlasses = data["glasses"].AsInt;
            idxTorso = data["torso"].AsInt;
            idxColorSkin = data["cskin"].AsInt;
            idxColorHair = data["chair"].AsInt;
            idxColorTorso = data["ctorso"].AsInt;
            idxColorLips = data["clips"].AsInt;
        }
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        // Each key must match the one the constructor reads, or that field comes back different on
        // the next load.
        json.Add("name", playerName);
        json.Add("female", isFemale);
        json.Add("hair", idxHair);
        json.Add("lips", idxLips);
        json.Add("glasses", idxGlasses);
        json.Add("torso", idxTorso);
        json.Add("cskin", idxColorSkin);
        json.Add("chair", idxColorHair);
        json.Add("ctorso", idxColorTorso);
        json.Add("clips", idxColorLips);
        return json;
    }
}
