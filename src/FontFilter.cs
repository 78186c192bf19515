/*
 * Provides static text helpers. The main one masks listed words in a string with asterisks of
 * equal length. The others build the mask string, turn a newline marker into CRLF, and shorten
 * text for display with a trailing ellipsis.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class FontFilter : MonoBehaviour
{
    /// <summary>
    /// Single-column table: Filte reads column 0 of each row via GetLength(0), so every row must
    /// hold one string.
    /// </summary>
    public static string[,] limitFont = new string[,] {{"LimitFont"} ,
        {"gamemaster"} ,{"make love"} , {"makelove"} ,  {"bitch"} ,  {"e04"} ,  {"shit"} ,  {"bullshit"} ,  {"fuck"} ,  {"suck"} , 
        {"dick"} , {"官方"}, {"官網"}, {"系統"}, {"管理"}, {"測試"}, {"專員"}, {"人員"}, {"管理者"}, {"外掛"}, {"服務"}, {"客服"}, {"客戶服務"}, {"指導"},
        {"台獨"}, {"共產黨"}, {"民進黨"}, {"國民黨"}, {"稽查"}, {"稽核"}, {"緝查"}, {"陳水扁"}, {"馬英九"} , {"外掛"},
        {"加速程式"}, {"代練"}, {"反攻大陸"}, {"中華民國"}, {"ㄐㄅㄚ"} , {"ㄐㄅㄞ"} , {"ㄇㄉ"} , {"ㄍㄢˋ"} , {"ㄐㄅ"}, {"ㄐㄧㄅㄚ" }, {"ㄐㄧㄅㄞ" },
        {"吹簫" } , {"掰穴" } , {"幹爆"} , {"老二"} , {"屌" } , {"柒"} , {"染"} , {"幹你"} , {"幹妳"} , {"口交"} , {"干你"} , {"干妳"} ,{"干爆"}, {"打炮"} 
        , {"奶炮"} , {"肉棒"} , {"賤人"} , {"你娘"} , {"妳娘"} , {"屁眼"} , {"肛門"} , {"肛交"} , {"性交"} , {"做愛"} , {"造愛"} , {"拎娘"} ,{"哭么"} ,
        {"哭夭"} , {"陰唇"} , {"陰核"} , {"陰蒂"} , {"陰道"} , {"雪特"} , {"陽具"} , {"媽的"} , {"靠么"} , {"靠夭"} , {"靠北"} , {"靠母"} , {"靠爸"} ,
        {"機八"} , {"雞八"} , {"雞巴"} , {"雞姦"} , {"雞掰"} , {"雞歪"} , {"懶啪"} , {"纜趴"}, {"懶趴"} , {"懶叫"} , 
        {"他馬的"} , {"她馬的"} , {"吃大便"} , {"女乃豆頁"} , {"女馬白勺"} , {"身寸米青"} , {"法客"} , {"相幹"} , {"幹我"} , {"幹我娘"} , {"幹你娘"} , {"幹妳娘"} 
    , {"幹他"} , {"幹她"} , {"幹他娘"} , {"幹她娘"} , {"操你"} , {"操妳"} , {"操我"} , {"操你娘"} , {"操妳娘"} , {"操我娘"} , {"操她"} , {"操他娘"} , 
    {"婊子"} , {"精子"} , {"精蟲"} , {"射精"} , {"早洩"} , {"陽萎"} , {"姦淫"} , {"強姦"} , {"強暴"} , {"姦殺"} , {"賤女人"} , {"賤貨"} , {"陰莖"} , {"仆"} , {"臭雞巴"} , {"草枝麻"} , {"草芝麻"} ,
    {"包皮"} , {"乳頭"} , {"奶頭"} , {"做愛"} , {"打手槍"} , {"睪丸"} , {"精水"} , {"淫水"} , {"ㄎㄠˋ腰"} , {"援交"} , {"哭爸"} , {"靠腰"} ,
    {"淫蕩"} , {"老機八"} , {"操你媽"} , {"破麻"} , {"機掰"} , {"摳穴"} , {"小穴"} , {"幹炮"} , {"賤"} , {"趕羚羊"} , {"草枝擺"} , {"百吉堂"},
    {"幹幹"} , {"管理"} , {"吃屎"} , {"台獨"} , {"港獨"} , {"屌你"} , {"屌你老母"} ,  {"仆街"} };

    /// <summary>
    /// For each entry, searches a lowercased copy of the current text and replaces the first hit in
    /// the original at that index. Example: "abcE04x" lowercases to "abce04x", "e04" is found at 3,
    /// and the result is "abc***x". Earlier replacements are already asterisks when later entries
    /// are searched.
    /// </summary>
    public static string Filte(string _str)
    {
        for (int i = 0; i < limitFont.GetLength(0); i++)
        {
            int index = _str.ToLower().IndexOf(limitFont[i, 0]);
            if (index != -1)
            {
                _str = _str.Remove(index, limitFont[i, 0].Length).Insert(index, GetReplaceChar(limitFont[i, 0].Length));
            }
        }
        return _str;
    }

    public static string GetReplaceChar(int _length)
    {
        // Returns _length asterisks; a length of 0 gives an empty string.
        System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
        for (int i = 0; i < _length; i++)
        {
            sb.Append('*');
        }
        return sb.ToString();
    }

    public static string GetStringNewLineFormat(string _msg)
    {
        return _msg.Replace("[NEWLINE]", "\r\n");
    }

    public static string SubStringLength(string _str,int _length)
    {
        // Keeps at most the first 15 characters and appends "..." only when something was cut: a
        // 20-character string gives 15 characters plus "...", and a 10-character string is
        // returned as is.
        string tempStr = _str.Substring(0, Mathf.Min(15,_str.Length));
        return string.Format("{0}{1}", tempStr, _str.Length > tempStr.Length ? "..." : string.Empty);
    }
}
