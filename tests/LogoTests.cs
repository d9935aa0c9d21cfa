/*
 * Checks that the logo scene waits a little over two seconds and then moves on to the title scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LogoTests : GameTest
{
    static LogoEndMode Logo()
    {
        LogoEndMode logo = Make<LogoEndMode>("Logo", "credits", new GameObject("Credits").AddComponent<Text>());
        logo.gameObject.AddComponent<SpriteRenderer>();
        return logo;
    }

    [Fact]
    public void LogoFadesToTitleAfterTwoSeconds()
    {
        Logo();
        // 2.4 s is 120 frames and 2.6 s is 130, so the title must load between them.
        Seconds(2.4f);
        Assert.Equal("", Scene);
        Seconds(0.2f);
        Assert.Equal("Title", Scene);
    }
}
