/*
 * Tests the progress rules in JModel (stars per level, the highest unlocked level, the cap at 50)
 * and JALG's difficulty rules and TV check. All of them run on a fresh engine without the scene.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressAndRulesTests
{
    [Fact]
    public void SaveScoreKeepsTheHigherScoreAndUnlocksUpTo50()
    {
        H.Fresh();
        new GameObject("m").AddComponent<HTTPMng>().host = H.Closed;
        BlueToothManager.Init();
        JModel.SaveScore(3, 2);
        // A lower score does not replace 2; saving level 3 unlocks level 4 and no further.
        JModel.SaveScore(3, 1);
        Assert.Equal(2, JModel.GetStar(3));
        Assert.Equal(4, JModel.GetMaxLv());
        Assert.True(JModel.isUnLock(4) && !JModel.isUnLock(5));
        JModel.SaveScore(1, 3);
        // Saving an earlier level does not lower maxLv; saving level 50 gives 50, not 51.
        Assert.Equal(4, JModel.GetMaxLv());
        JModel.SaveScore(50, 1);
        Assert.Equal(50, JModel.GetMaxLv());
    }

    [Fact]
    public void SaveStarsMergesWithoutLoweringAndGetStarsListsAll()
    {
        H.Fresh();
        PlayerPrefs.SetInt("lv2", 3);
        // Values are doubles; the local 3 for level 2 is kept over the posted 1.
        JModel.SaveStars(new Hashtable { { "2", 1.0 }, { "5", 2.0 }, { "7", 0.0 } });
        var stars = JModel.GetStars();
        Assert.Equal(50, stars.Count);
        Assert.Equal(3, stars["2"]);
        Assert.Equal(2, stars["5"]);
        Assert.Equal(0, stars["7"]);
        // Level 7's 0 stars do not count: 5 is the highest level with stars, so maxLv is 6.
        Assert.Equal(6, JModel.GetMaxLv());
    }

    [Fact]
    public void RulesFollowTheDifficulty()
    {
        H.Fresh();
        Assert.Equal("07", JALG.EncodeNum(7));
        Assert.Equal("12", JALG.EncodeNum(12));
        for (int k = 0; k < 3; k++)
        {
            JModel.kind = (JYDTZLevel)k;
            Assert.Equal(k == 0 ? 10 : 8, JALG.GetTime());
            for (int n = 0; n < 30; n++)
            {
                var types = JALG.GetBlockTypes();
                // 3, 4 or 5 block types by difficulty, all distinct and from 0 to 4.
                Assert.Equal(3 + k, types.Distinct().Count(t => t >= 0 && t <= 4));
                Assert.Equal(3 + k, types.Length);
                var sw = JALG.GetSwitchs(4);
                // Switch counts by difficulty: none, 0 to 2, and 1 to 3; each moves between two
                // different places below the count passed in.
                Assert.InRange(sw.Count, k == 2 ? 1 : 0, new[] { 0, 2, 3 }[k]);
                Assert.All(sw, s => Assert.True(s.from != s.to && s.from < 4 && s.to < 4 && s.from >= 0 && s.to >= 0));
            }
        }
    }

    [Fact]
    public void IsTVAsksTheDeviceOnce()
    {
        H.Fresh();
        Assert.True(JALG.isTV());
        H.Fresh();
        AndroidJavaObject.uiModeType = 1;
        Assert.False(JALG.isTV());
        AndroidJavaObject.uiModeType = 4;
        Assert.False(JALG.isTV());
    }
}
