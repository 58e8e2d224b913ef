/*
 * Tests the cloud save tied to the FBInfo login. After the settings window logs in, quitting
 * writes the save to server/<UserId>.json under Game.Folder. At launch, a remote save with a
 * larger timePlayed replaces the local one, and one with a smaller timePlayed is ignored.
 * PutRemoteSave builds the remote file from the local state.json, so a local save must already be
 * on disk when it is called. The 777 gems mark which save won.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class CloudTests
{
    /// <summary>
    /// After login the test expects this id in FBInfo.userId, and the remote file name is built
    /// from it.
    /// </summary>
    const string UserId = "100000000000001";

    static string RemoteFile => Path.Combine(Game.Folder, "server", UserId + ".json");

    // Puts on the save server the player's local save with more (or less) play time and 777 gems.
    static void PutRemoteSave(float timePlayed)
    {
        // File.ReadAllText throws FileNotFoundException if the game has not written state.json
        // yet.
        var save = JObject.Parse(File.ReadAllText(Path.Combine(Game.Folder, "state.json")));
        save["timePlayed"] = timePlayed;
        save["gems"] = 777;
        save["FBInfo"]["isLoggedIn"] = true;
        save["FBInfo"]["userId"] = UserId;
        File.WriteAllText(RemoteFile, save.ToString());
    }

    static void Login()
    {
        Game.Do("call UISettings Show");
        Game.Do("call UISettings OnFbConnectPressed");
        Game.Run(0.5f);
    }

    [Fact]
    public void LoginKeepsTheUserSavesGoToTheServerAndALongerRemoteSaveReplacesTheLocalAtLaunch()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Login();
        Assert.True(Game.Data.FBInfo.isLoggedIn);
        Assert.Equal(UserId, Game.Data.FBInfo.userId);
        Assert.Equal("Local", Game.Data.FBInfo.firstName);
        Game.Do("call UISettings Hide");
        Game.Do("call UISettings Show");
        Assert.Equal("Id: " + UserId, Game.Ui.uiSettings.userIDText.text);
        Assert.False(Game.Ui.uiSettings.fbLoginButton.activeSelf);
        Game.Do("call UISettings OnCopyIdButtonPressed");
        Assert.Equal(UserId, GUIUtility.systemCopyBuffer);

        Game.Do("quit");
        // Quitting is what uploads: the server file now holds the logged-in user's id.
        Assert.Equal(UserId, (string)JObject.Parse(File.ReadAllText(RemoteFile))["FBInfo"]["userId"]);

        // 100000 seconds of play is more than the local save holds, so the next launch takes the
        // remote save.
        PutRemoteSave(100000f);
        Game.Start();
        Assert.Equal("FB Id: " + UserId, Game.Find<GameLoader>().fbIdText.text);
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
        Assert.Equal(777, Game.Data.gems);
        Assert.True(Game.Data.FBInfo.isLoggedIn);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void RemoteSaveFoundAtLoginReloadsTheLoaderAndAShorterOneIsIgnored()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Run(2f);
        PutRemoteSave(100000f);
        Login();
        // A longer remote save found at login unloads the running game, so GameController.instance
        // is null until the loader comes back about 1.5 seconds later.
        Assert.True(GameController.instance == null);
        Game.Run(1.5f);
        Assert.True(Game.Find<GameLoader>().uiPlayButtons.activeSelf);
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
        Assert.Equal(777, Game.Data.gems);

        Game.Data.gems = 5;
        Game.Do("quit");
        // One second of play is less than the local save holds, so the local save, with 5 gems, is
        // kept.
        PutRemoteSave(1f);
        Game.Start();
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
        Assert.Equal(5, Game.Data.gems);
        Assert.Empty(Game.Errors);
    }
}
