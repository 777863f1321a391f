/*
 * Drives HTTPMng.UploadScore against a local ScoreServer, swapping PlayerPrefs files to stand for
 * empty devices, then against the closed host.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ScoreUploadTests
{
    [Fact]
    public void UploadSendsStarsAndMergesTheServersAnswer()
    {
        H.Fresh();
        int n = 0;
        var http = new GameObject("m").AddComponent<HTTPMng>();
        http.host = H.Serve(out var server);
        try
        {
            void Up(string did)
            {
                http.UploadScore(did, () => n++);
                // 0.1 s of engine time lets the request finish and the callback run.
                Engine.Run(0.1f);
            }
            PlayerPrefs.SetInt("lv1", 3);
            PlayerPrefs.SetInt("lv2", 1);
            Up("d");
            Assert.Equal(1, n);
            PlayerPrefs.path = Path.GetTempFileName();
            // With a new file holding only level 2 at 2, the server merges d's stars to 3 and
            // max(1, 2) = 2 and sends them back; they are saved locally and unlock level 3.
            PlayerPrefs.SetInt("lv2", 2);
            Up("d");
            Assert.Equal(2, n);
            Assert.Equal(3, JModel.GetStar(1));
            Assert.Equal(2, JModel.GetStar(2));
            Assert.Equal(3, JModel.GetMaxLv());
            PlayerPrefs.path = Path.GetTempFileName();
            Up("e");
            // A new id gets only its own stars back, so nothing arrives for level 1.
            Assert.Equal(0, JModel.GetStar(1));
            http.host = H.Closed;
            PlayerPrefs.SetInt("lv4", 1);
            Up("d");
            // With the closed host the callback still runs and local stars stay as they were.
            Assert.Equal(4, n);
            Assert.Equal(0, JModel.GetStar(1));
            Assert.Equal(1, JModel.GetStar(4));
        }
        finally
        {
            server.Stop();
        }
    }
}
