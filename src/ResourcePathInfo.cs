/// <summary>
/// Holds Resources-relative paths. Most are folders ending in a slash, so a file name can be
/// appended, as SoundData does with the config path. HOME_PREFAB_PATH names one asset.
/// </summary>
public class ResourcePathInfo
{
	public static readonly string EFFECT_PREFAB_PATH = "Prefabs/Effect/";
    public static readonly string CHARACTAR_PREFAB_PATH = "Prefabs/Role/Charactar/";
    public static readonly string NPC_PREFAB_PATH = "Prefabs/Role/NpcModel/";
    public static readonly string ICON_PREFAB_PATH = "Prefabs/Icon/";
    public static readonly string HOME_PREFAB_PATH = "Prefabs/Role/NpcModel/WWJ_jiayuan_001";

    public static readonly string CREATEROLE_CONFIG_PATH = "Config/createrole/";
    public static readonly string NPC_TEXTURE_PATH = "Textures/NpcModel/";
    public static readonly string ANIMATION_ITEM_PATH = "AnimatorDatas/";
    public static readonly string MATERIAL_RES_PAHT = "Materials/";
}
