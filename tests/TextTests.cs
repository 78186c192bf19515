/*
 * Checks FontFilter's masking, cutting and line-break helpers, which are plain string calls, and
 * the luck-drop list, which needs StartGame to create the GameData_LuckDrop object and is read
 * from the last log line.
 */
using UnityEngine;
using Xunit;

/// <summary>Text filter and luck-drop list.</summary>
public class TextTests : EngineTest
{
    [Fact]
    public void FontFilterMasksBannedWordsCutsAndBreaksLines()
    {
        // Matching ignores case, and each masked character becomes one asterisk, so five letters
        // give five stars.
        Assert.Equal("You are a *****!", FontFilter.Filte("You are a BiTcH!"));
        Assert.Equal("**** and fuck", FontFilter.Filte("Fuck and fuck"));        // first occurrence only
        Assert.Equal("Bull****", FontFilter.Filte("BullShit"));                  // "shit" is listed before "bullshit"
        // Non-Latin entries are masked one asterisk per character, and a two-character entry
        // inside a longer word leaves the rest.
        Assert.Equal("hello **者 **", FontFilter.Filte("hello 管理者 外掛"));
        Assert.Equal("a clean name", FontFilter.Filte("a clean name"));
        // A 20-character string with argument 5 is cut to 15 characters plus an ellipsis; shorter
        // inputs come back unchanged.
        Assert.Equal("abcdefghijklmno...", FontFilter.SubStringLength("abcdefghijklmnopqrst", 5));
        Assert.Equal("abcdefghijklmno", FontFilter.SubStringLength("abcdefghijklmno", 15));
        Assert.Equal("abc", FontFilter.SubStringLength("abc", 15));
        Assert.Equal("a\r\nb\r\n", FontFilter.GetStringNewLineFormat("a[NEWLINE]b[NEWLINE]"));
        Assert.Equal("***", FontFilter.GetReplaceChar(3));
    }

    [Fact]
    public void LuckDropPrintsIdAndNumberPairs()
    {
        StartGame();
        Object.FindObjectOfType<GameData_LuckDrop>().PrintDropList();
        Assert.Equal("1 : 20\r\n2 : 1\r\n6011 : 5\r\n6014 : 5\r\n6016 : 5\r\n", Log[Log.Count - 1]);
        Assert.Equal("1,20|2,1|6011,5|6014,5|6016,5", GameData_LuckDrop.GetDropList());
        NoExceptions();
    }
}
