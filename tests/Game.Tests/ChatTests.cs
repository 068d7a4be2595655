using UnityEngine;
using Xunit;

/// <summary>Special codes in chat text (no server needed).</summary>
public class ChatFormatTests
{
    [Fact]
    public void PositionCodeBecomesALinkToTheScenePlace()
    {
        ChatModuleManager chat = new GameObject("chat").AddComponent<ChatModuleManager>();
        Assert.Equal("go <href color=7FFF00FF content=10,1001_0_1_2_3><color=#7FFF00>(1,3)</color></href>!", chat.FormatSpecial("go ¥psi_1001_0_1_2_3¥!"));
    }
}
