/*
 * Stores a pipe-separated drop list in an anti-cheat obscured string, returns it as plain text,
 * and logs its parsed pairs from the context menu.
 */
using UnityEngine;
public class GameData_LuckDrop : MonoBehaviour
{
    #region 幸运掉落物品配置
    /// <summary>
    /// Entries are '|'-separated comma pairs of integers, so the first logs as "1 : 20".
    /// </summary>
    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredString DropList = "1,20|2,1|6011,5|6014,5|6016,5";

    [ContextMenu("PrintDropList")]
    public void PrintDropList()
    {
        string[] DropListStr = DropList.ToString().Split('|');
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < DropListStr.Length; i++)
        {
            string[] item = DropListStr[i].Split(',');

            // An entry missing a field or holding a non-integer throws here.
            sb.Append(string.Format("{0} : {1}", int.Parse(item[0]), int.Parse(item[1])));
            sb.Append("\r\n");
        }
        Debug.Log(sb.ToString());
    }

    public static string GetDropList()
    {
        return DropList;
    }

    #endregion
}
