/*
 * Drives the game end to end through the command lines of Play: each test types into fields,
 * clicks buttons, presses keys or waits simulated seconds, then checks scene build indexes, UI
 * texts, PlayerPrefs, console output and the player records held by WebService. The tests expect
 * scene 5 for sign-in, 3 for the menu, 14 for the shop, 8 for the match and 7 for practice. A
 * Restart inside a test rebuilds the game but keeps the same prefs file, so saved data carries
 * across it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, as a player or a caller runs it.</summary>
public class Jobs : Play
{
    [Fact]
    public void SignInSavesThePlayerSendsTheTokenAndOpensTheMenu()
    {
        // The short wait lets the request answer, so the status reads SUCCESS before the scene
        // change, which only happens once about a second has passed (checked after 1.1).
        Do("type Username alice", "type Password alice123", "click Login LOGIN", "wait 0.02");
        Assert.Equal("SUCCESS..", Text("Status"));
        Do("wait 1.1");
        Assert.Equal(3, Scene);
        Assert.Equal("alice", Loader.readJson.Result.username);
        // The save must hold the player JSON and the password, and player 1's record must now
        // carry this device's id, showing that sign-in sent the token.
        Assert.Contains("\"username\":\"alice\"", PlayerPrefs.GetString("GameData"));
        Assert.Equal("alice123", PlayerPrefs.GetString("UserPassword"));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)Player(1)["device_token"]);
    }

    [Fact]
    public void ForgotPasswordWithAKnownEmailReloadsTheSignIn()
    {
        Do("type Email bob@example.com", "click Forgot ForgotPassword", "wait 0.02");
        Assert.Equal("SUCCESS..", Text("ForgotStatus"));
        Do("wait 1.1");
        // Two scene-5 markers means start-up plus one reload after the reset succeeds, and the
        // reload leaves the Email field empty.
        Assert.Equal(2, Regex.Matches(Output, "-- scene 5 --").Count);
        Assert.Equal("", Text("Email"));
    }

    [Fact]
    public void SavedPlayerIsFoundOnlyAfterASignIn()
    {
        // There is nothing saved before a sign-in.
        Assert.False(GameSaveAndLoadManager.CHECKLOGININFO());
        SignIn();
        // Clearing readJson first proves that CHECKLOGININFO refills it from the saved prefs
        // rather than leaving the earlier object in place.
        Loader.readJson = new DataLoader.ReadJson();
        Assert.True(GameSaveAndLoadManager.CHECKLOGININFO());
        Assert.Equal("alice", Loader.readJson.Result.username);
        // LOADDATA fills any loader it is given, not just the shared one.
        DataLoader other = new GameObject().AddComponent<DataLoader>();
        GameSaveAndLoadManager.LOADDATA(other);
        Assert.Equal(1000, other.readJson.Result.gold_count);
    }

    [Fact]
    public void ReloginFetchesTheEditedPlayer()
    {
        SignIn();
        // Editing the record on the service means a gold count of 5 can only come from RELOGIN's
        // new fetch, not from the save.
        Player(1)["gold_count"] = 5;
        Loader.StartCoroutine(_Login.RELOGIN("alice", "alice123", Loader));
        Do("wait 0.02");
        Assert.Equal(5, Loader.readJson.Result.gold_count);
    }

    [Fact]
    public void CountriesAreFetchedOnceAndListed()
    {
        // The first start already fetched five flags and stored the names in prefs.
        Assert.Equal(5, Find("CountryList").GetComponent<_CountryList>().flagTexture.Count);
        Assert.Contains("Nigeria", PlayerPrefs.GetString("CountryName"));
        Restart();
        SignIn();
        // After a Restart with prefs kept, only one countriesget line exists, so the second start
        // read the list from prefs; the dropdown lists the names in alphabetical order.
        Assert.Single(Regex.Matches(Output, "countriesget"));
        Assert.Equal(new[] { "Brazil", "Canada", "India", "Japan", "Nigeria" }, Find("Country").GetComponent<Dropdown>().options);
        // With the stored list emptied and the service failing, a restart leaves the prefs empty
        // instead of filling them.
        PlayerPrefs.SetString("CountryName", "");
        PlayerPrefs.Save();
        ServiceFails();
        Restart();
        Assert.Equal("", PlayerPrefs.GetString("CountryName"));
    }

    [Fact]
    public void MenuShowsTheProfileAndRank()
    {
        SignIn();
        string[] labels = { "UserName", "GoldCount", "SessionCount", "PointsCount", "SnatcherCount", "MagnetCount", "Rank" };
        // Each label is read by name in order and compared with player 1's record.
        Assert.Equal(new[] { "alice", "1000", "3", "650", "2", "1", "3" }, labels.Select(Text));
    }

    [Fact]
    public void NavigationLoadsEachScene()
    {
        SignIn();
        Do("click Buttons SHOWPANEL");
        // SHOWPANEL works through the Ranks animator's close flag rather than by hiding the
        // object.
        Assert.True(Find("Ranks").GetComponent<Animator>().bools["close"]);
        Do("click Buttons LOADLEVEL 14", "wait 0.02");
        // The progress bar reaches 1 one tick before the level actually switches.
        Assert.Equal(1f, Find("Progress").GetComponent<Slider>().value);
        Do("wait 0.02");
        Assert.Equal(14, Scene);
        // Escape returns to the menu (the second scene-3 marker), then R opens practice.
        Do("key Escape down", "wait 0.1", "key Escape up", "key R", "wait 0.1");
        Assert.Equal(7, Scene);
        Assert.Equal(2, Regex.Matches(Output, "-- scene 3 --").Count);
        // From practice, Escape goes back and LoadScenePlay opens the match.
        Do("key Escape", "wait 0.1", "click Buttons LoadScenePlay", "wait 0.1");
        Assert.Equal(8, Scene);
        Do("click Back GameNetworkDisconnect", "wait 0.1", "click Buttons QUIT");
        Assert.True(UnityPlayer.Quitting);
        Do("click Buttons BackScreen", "wait 0.1");
        Assert.Equal(5, Scene);
    }

    [Fact]
    public void SettingsAreSavedWhenTheMenuUnloads()
    {
        SignIn();
        Do("type Sound 0.3", "type Sensitivity 1.5", "wait 0.04");
        // The music volume is expected at 0.8, to three decimals, not at the typed 0.3.
        Assert.Equal(0.8f, Find("Music").GetComponent<AudioSource>().volume, 3);
        // Sensitivity reaches prefs only when the menu unloads: R leaves for practice, Escape
        // brings back a new menu whose slider reads the saved 1.5.
        Do("key R", "wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("Sensitivity"));
        Assert.Equal(1.5f, Find("Sensitivity").GetComponent<Slider>().value);
    }

    [Fact]
    public void OnlineMatchCountsDownThenDrivesTakesGoldAndLeaksOnAHit()
    {
        SignIn();
        // After 3.5 seconds of lobby, exactly one player card exists under RoomLayoutRoot, showing
        // the record's points, id, country and rank, plus the matching flag sprite.
        Do("click Buttons LoadScenePlay", "wait 3.5");
        PlayerInformation card = One<PlayerInformation>();
        Assert.Same(Find("RoomLayoutRoot").transform, card.transform.parent);
        Assert.Equal(new[] { "alice", "1000 pts", "1", "Canada", "3" }, new[] { "PlayerName", "PlayerPoints", "PlayerId", "CountryCode", "RankText" }.Select(Text));
        Assert.Equal("Canada", Find("FlagCountry").GetComponent<Image>().sprite.name);
        Do("wait 1");
        // At 4.5 seconds the countdown is up and the car is still at the origin.
        Assert.NotNull(Find("CountDown"));
        GameObject car = Find("alice");
        Assert.Equal(Vector3.zero, car.transform.position);
        Vector3 ai = Find("AI Car 1").transform.position;
        // After 8.9 more seconds the car has driven to between 7 and 9 on y, the camera follows it
        // on y, and the AI car has moved. One coin gives 100 pts, and a hit plays a sound and
        // fades the car to half alpha. The fuel bar stands at 0.9 and the fuel text at 54 to 57.
        Do("wait 8.9");
        Assert.Equal("100 pts", Text("PlayerScore"));
        Assert.Contains("[sound] coin", Output);
        Assert.Contains("[sound] hit", Output);
        Assert.Equal(0.5f, car.GetComponentInChildren<SpriteRenderer>().color.a);
        Assert.Equal(0.9f, Find("FuelBar").transform.localScale.x, 3);
        Assert.InRange(car.transform.position.y, 7f, 9f);
        Assert.Equal(car.transform.position.y, Find("Camera").transform.position.y, 3);
        Assert.NotEqual(ai, Find("AI Car 1").transform.position);
        Assert.InRange(int.Parse(Text("GasFuel")), 54, 57);
        // Holding the mouse for one second and then waiting turns the car until it rests at 30
        // degrees.
        Do("mouse down", "wait 1", "mouse up", "wait 5");
        Assert.Equal(30f, car.transform.rotation.eulerAngles.z, 1);
        Do("key Escape down", "wait 0.1", "key Escape up", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal(2, Regex.Matches(Output, "-- scene 3 --").Count);
    }

    [Fact]
    public void GadgetIsSpentShownForTenSecondsAndLocksTheButtons()
    {
        Race();
        // Using the gadget lowers the count from 2 to 1 both on screen and on the service. It
        // shows the Snatcher and disables every button under GadgetSelection until the object is
        // gone 10 seconds later.
        Do("click HUD SelectSnatcher", "wait 0.02");
        Assert.Equal("1", Text("SnatchetText"));
        Assert.Equal(1, (int)Player(1)["gadgets"][0]["quantity"]);
        Assert.True(Find("Snatcher").activeSelf);
        Assert.DoesNotContain(One<GadgetSelection>().GetComponentsInChildren<Button>(), b => b.enabled);
        Do("wait 10");
        Assert.Null(Find("Snatcher"));
    }

    [Fact]
    public void ShopBuysAGadgetWithGoldThenOpensTheMenu()
    {
        SignIn();
        Do("click Buttons LoadScene", "wait 0.1");
        Assert.Equal("1000", Text("cash"));
        // When the service fails, the purchase stays in the shop (14) and the gold is not changed.
        ServiceFails();
        Do("click Shop GADGET1", "wait 0.1");
        Assert.Equal(14, Scene);
        Assert.Equal(1000, Loader.readJson.Result.gold_count);
        ServiceFails(false);
        // Once the service is back, GADGET1 takes gold from 1000 down to 700, raises Snatcher from
        // 2 to 3 and returns to the menu.
        Do("click Shop GADGET1", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal(new[] { "700", "3", "1" }, new[] { "GoldCount", "SnatcherCount", "MagnetCount" }.Select(Text));
        Assert.Equal(3, (int)Player(1)["gadgets"][0]["quantity"]);
        // BUYSESSIONS only opens the purchase page for the player's id; gas_count on the service
        // stays at 3.
        Do("click Buttons LoadScene", "wait 0.1", "click Shop BUYSESSIONS");
        Assert.Contains("[open] https://game-api.example/payment/purchase.php?user=7f3a9c21", Output);
        Assert.Equal(3, (int)Player(1)["gas_count"]);
    }

    [Fact]
    public void StatsShowThePlayerAndOpenThePanels()
    {
        SignIn();
        Do("click Buttons LoadScene", "wait 0.1");
        string[] labels = { "Hash_Id", "Player_Name", "Points", "Rank", "Country_Code", "Games_Won", "Win_Percentage", "Win_Streak", "Gold_Collected" };
        // Win_Percentage is games won over games played: 6 of 8 gives 75.
        Assert.Equal(new[] { "1", "alice", "1000", "3", "Canada", "6 of 8", "75", "6", "2400" }, labels.Select(Text));
        Assert.Equal("Canada", Find("Country_Flag").GetComponent<Image>().sprite.name);
        Do("click Stats OPENSESSION");
        // OPENSESSION sets the redeem animator's IsTrue flag, and the two close buttons destroy
        // their panels, so both Find calls return null.
        Assert.True(Find("RedeemPanel").GetComponent<Animator>().bools["IsTrue"]);
        Do("click Stats CLOSESUPPORT", "click Stats CLOSEFAQ");
        Assert.Null(Find("SupportPanel") ?? Find("ScrollPanel"));
    }

    [Fact]
    public void ProfileUpdateSendsTheTotalsThenOpensTheShop()
    {
        SignIn();
        _UpdateProfile update = Find("UpdateProfile").GetComponent<_UpdateProfile>();
        ServiceFails();
        // When the update fails, the game goes to the menu and games_count stays at 8.
        update.StartCoroutine(update.ProfileUpdate(1, 1200, 2, 700, 9, 7, 2600, Loader, new GameObject()));
        Do("wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal(8, Loader.readJson.Result.games_count);
        ServiceFails(false);
        // The same call succeeding stores 7 as win_count on the service, sets games_count to 9 and
        // opens the shop.
        update.StartCoroutine(update.ProfileUpdate(1, 1200, 2, 700, 9, 7, 2600, Loader, new GameObject()));
        Do("wait 0.1");
        Assert.Equal(14, Scene);
        Assert.Equal(7, (int)Player(1)["win_count"]);
        Assert.Equal(9, Loader.readJson.Result.games_count);
    }

    [Fact]
    public void PracticeWaitsForGoThenDrivesTurnsAndFadesOnAHit()
    {
        SignIn();
        // The practice countdown shows 1 at 2.9 seconds and GO by 3.1, and the car does not move
        // before GO.
        Do("key R", "wait 2.9");
        Assert.Equal("1", Text("Timer"));
        Transform car = Find("alice").transform;
        Assert.Equal(Vector3.zero, car.position);
        Do("wait 0.2");
        Assert.Equal("GO", Text("Timer"));
        Do("wait 1.2");
        Assert.Equal(0.5f, car.GetComponentInChildren<SpriteRenderer>().color.a);
        // With sensitivity 1, a one-second hold gives about 15 degrees shortly after, and the turn
        // settles at 30 degrees later on.
        Do("type Sensitivity 1", "mouse down", "wait 1", "mouse up", "wait 2.1");
        Assert.InRange(car.rotation.eulerAngles.z, 14f, 16.5f);
        Do("wait 3.1");
        Assert.Equal(30f, car.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void ScenePiecesSpinPickSortMoveAndShake()
    {
        // LOGIN with empty fields shakes the camera away from the origin, and it is back at zero
        // 0.4 seconds later.
        Do("click Login LOGIN", "wait 0.1");
        Assert.NotEqual(Vector3.zero, Find("Main Camera").transform.position);
        Do("wait 0.3");
        Assert.Equal(Vector3.zero, Find("Main Camera").transform.position);
        SignIn();
        Do("wait 0.5");
        // After sign-in the logo has turned away from 0 degrees.
        Assert.InRange(Find("Logo").transform.rotation.eulerAngles.z, 1f, 359f);
        Do("key R", "wait 0.5");
        // In practice the player's sprite draws at order 5 over the AI's 3, and the AI picks one
        // of three car sprites.
        Assert.Equal(5, Find("CarSprite").GetComponent<SpriteRenderer>().sortingOrder);
        SpriteRenderer ai = Find("AI Car 1").GetComponent<SpriteRenderer>();
        Assert.Equal(3, ai.sortingOrder);
        Assert.Contains(ai.sprite.name, new[] { "red car", "blue car", "green car" });
        Assert.Equal(-4f, Find("Cloud").transform.position.y, 0);
        // The shared leak amount is 0.1.
        Assert.Equal(0.1f, GasTank.gas_leak);
    }
}
