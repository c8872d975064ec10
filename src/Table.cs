/*
 * Static lookup tables, one dictionary per data table, each keyed by an int row number. Rows are
 * added through their Regist methods, as Bundles does under its Num, and are read from anywhere
 * without setup; a repeated key makes Dictionary.Add throw.
 */
using System.Collections.Generic;

public class Table
{

    public static Dictionary<int, Bundles> Bundles = new Dictionary<int, Bundles>();
    public static Dictionary<int, Cash> Cash = new Dictionary<int, Cash>();
    public static Dictionary<int, Gesture> Gesture = new Dictionary<int, Gesture>();
    public static Dictionary<int, Icon> Icon = new Dictionary<int, Icon>();
    /// <summary>
    /// Looked up by item index when equipping and when filtering the inventory by view_inventory.
    /// </summary>
    public static Dictionary<int, Item> Item = new Dictionary<int, Item>();
    public static Dictionary<int, ItemGroup> ItemGroup = new Dictionary<int, ItemGroup>();
    public static Dictionary<int, ItemSets> ItemSets = new Dictionary<int, ItemSets>();
    public static Dictionary<int, ItemStyle> ItemStyle = new Dictionary<int, ItemStyle>();
    public static Dictionary<int, ItemTrigger> ItemTrigger = new Dictionary<int, ItemTrigger>();
    public static Dictionary<int, Message> Message = new Dictionary<int, Message>();
    public static Dictionary<int, Multilingual> Multilingual = new Dictionary<int, Multilingual>();
    public static Dictionary<int, Overlap> Overlap = new Dictionary<int, Overlap>();
    public static Dictionary<int, Quest> Quest = new Dictionary<int, Quest>();
    /// <summary>
    /// Keyed by rank Num; CUserInfo reads Point and code_rank here and expects a row with key 1.
    /// </summary>
    public static Dictionary<int, Rank> Rank = new Dictionary<int, Rank>();
    public static Dictionary<int, Scratch> Scratch = new Dictionary<int, Scratch>();
    public static Dictionary<int, Sound> Sound = new Dictionary<int, Sound>();
    public static Dictionary<int, Sticker> Sticker = new Dictionary<int, Sticker>();
    public static Dictionary<int, StickerGroup> StickerGroup = new Dictionary<int, StickerGroup>();
    public static Dictionary<int, Theme> Theme = new Dictionary<int, Theme>();
    public static Dictionary<int, Tutorial> Tutorial = new Dictionary<int, Tutorial>();
}
