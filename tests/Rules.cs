/*
 * Checks the refusals and limits the jobs rest on: sign-in and reset checks, a failing or
 * unreachable service, a shop purchase with too little gold, running out of fuel, a gadget with no
 * stock, and car state passed between two network copies.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class Rules : Play
{
    [Fact]
    public void SignInRefusesAnEmptyFieldAWrongPasswordAndNoService()
    {
        // With the password empty, no request is made and only the required-field message shows.
        Do("type Username alice", "click Login LOGIN", "wait 0.02");
        Assert.Equal("You must enter the required field.", Text("Status"));
        Do("type Password nope", "click Login LOGIN", "wait 0.02");
        Assert.Equal("ERROR..", Text("Status"));
        ServiceFails();
        Do("type Password alice123", "click Login LOGIN", "wait 2");
        Assert.Equal("HTTP/1.1 500 Internal Server Error", Text("Status"));
        // Points at an address where no service is expected. The status must be anything but
        // success, and the scene must stay at sign-in.
        Environment.SetEnvironmentVariable("GAME_SERVICE", "http://127.0.0.1:9");
        Do("type Password alice123", "click Login LOGIN", "wait 2");
        Assert.NotEqual("SUCCESS..", Text("Status"));
        Assert.Equal(5, Scene);
    }

    [Fact]
    public void ForgotPasswordRefusesAnInvalidAndAnUnknownEmail()
    {
        Do("type Email alice.example", "click Forgot ForgotPassword");
        Assert.Equal("You have entered an invalid email address, please check and enter again.", Text("ForgotStatus"));
        Do("type Email nobody@example.com", "click Forgot ForgotPassword", "wait 0.02");
        Assert.Equal("ERROR..", Text("ForgotStatus"));
    }

    [Fact]
    public void WithoutSessionsPlayOpensTheShopWhereTooLittleGoldBuysNothing()
    {
        SignIn("bob", "bob123");
        // Without sessions, Play opens the shop. REDEEMALL and GADGET2 with 100 gold log Not
        // Enough Coins and leave the gold at 100.
        Do("click Buttons LoadScenePlay", "wait 0.1", "click Shop REDEEMALL", "click Shop GADGET2", "wait 0.1");
        Assert.Equal(14, Scene);
        Assert.Contains("Not Enough Coins", Output);
        Assert.Equal(100, (int)Player(2)["gold_count"]);
    }

    [Fact]
    public void TheCarStopsWhenTheFuelRunsOut()
    {
        Transform car = Race().transform;
        // 61 seconds uses up the fuel, so the car does not move during the next second.
        Do("wait 61");
        Vector3 stopped = car.position;
        Do("wait 1");
        Assert.Equal(stopped, car.position);
        Assert.Equal("0", Text("GasFuel"));
    }

    [Fact]
    public void LeakedFuelBelowZeroStopsTheCar()
    {
        Transform car = Race().transform;
        PlayerUI ui = car.GetComponent<PlayerUI>();
        // Eleven leaks push current_fuel below zero, and the car must stop in that case too, not
        // only at exactly zero.
        for (int i = 0; i < 11; i++)
        {
            ui.ONGASLEAK();
        }
        Assert.True(ui.current_fuel < 0);
        Do("wait 0.1");
        Vector3 stopped = car.position;
        Do("wait 1");
        Assert.Equal(stopped, car.position);
    }

    [Fact]
    public void AGadgetWithNoneInStockDoesNothing()
    {
        Race();
        // Only the local stock is cleared while the service still holds 1, so the gadget check
        // reads the local quantity and sends nothing.
        Loader.readJson.Result.gadgets[1].quantity = 0;
        Do("click HUD SelectMagnet", "wait 0.02");
        Assert.Null(Find("Magnet"));
        Assert.Equal(1, (int)Player(1)["gadgets"][1]["quantity"]);
    }

    [Fact]
    public void CarSyncSendsTheStateThatAnotherCopyMovesToward()
    {
        GameObject mine = new GameObject(), other = new GameObject();
        mine.AddComponent<PhotonView>().isMine = true;
        other.AddComponent<PhotonView>();
        CarSync writer = mine.AddComponent<CarSync>(), reader = other.AddComponent<CarSync>();
        mine.transform.position = new Vector3(10, 0, 0);
        mine.transform.Rotate(0, 0, 90);
        // The writing stream records the owned copy's state, and its bytes feed a reading stream
        // for the other copy. After 0.02 seconds the other copy has moved 1 of the 10 units on x,
        // and after 2 seconds it has reached the position and the 90-degree rotation.
        PhotonStream sent = new PhotonStream(true, null);
        writer.OnPhotonSerializeView(sent, new PhotonMessageInfo());
        reader.OnPhotonSerializeView(new PhotonStream(false, sent.ToArray()), new PhotonMessageInfo());
        Do("wait 0.02");
        Assert.Equal(1f, other.transform.position.x, 3);
        Do("wait 2");
        Assert.Equal(mine.transform.position.x, other.transform.position.x, 1);
        Assert.Equal(90f, other.transform.rotation.eulerAngles.z, 0);
    }
}
