/*
 * Tests for the Store scene. Each test sets fields on Data, loads the scene with Store(), and
 * drives it through Do with clicks, key presses and waits. It then checks which objects are shown,
 * the UI values and Data, and after NewRun it checks which Data values persisted.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : Play
{
    /// <summary>
    /// Reloads the Store scene and returns its output text. The first test searches that text for
    /// the ad manager's log lines.
    /// </summary>
    string Store()
    {
        return Load("Store");
    }

    [Fact]
    public void store_start_shows_saved_car_and_its_state()
    {
        // With blueCar at 1 and vehicle 3 current, the store is expected to show start rather than
        // buy, a 0.65 speed slider, and a camera targeting all_vehicles3.
        Data.blueCar = 1;
        Data.current_vehicle = 3;
        Data.total_cash = 1234;
        string output = Store();
        Assert.Contains("YunBuAdManager: banner hidden\nYunBuAdManager: interstitial home", output);
        Assert.True(Shown("start") && !Shown("buy") && Shown("previous") && !Shown("price_box") && Shown("purchase_AllCars_Obj"));
        Assert.Equal("1234", Get<Text>("total_cash").text);
        Assert.Equal(0.65f, Get<Slider>("speed_slider").value);
        Assert.Same(Any("all_vehicles3").transform, Get<SmoothCamera2D>("sc2D").target);
        Assert.True(Get<Button>("WatchVideo").interactable);
        // Reloading after video readiness is turned off and all cars are marked bought must
        // disable WatchVideo and hide the all-cars offer.
        YunBuAdManager.Instance.video_ready = false;
        Data.isPurchasedAllCars = true;
        Store();
        Assert.False(Get<Button>("WatchVideo").interactable || Shown("purchase_AllCars_Obj"));
        // Index 9 is treated as the last car, so next is hidden.
        Data.current_vehicle = 9;
        Store();
        Assert.False(Shown("next"));
    }

    [Fact]
    public void next_and_previous_browse_the_cars()
    {
        Store();
        Do("click Store_Manager.next_button");
        Assert.True(Shown("buy") && !Shown("start") && Shown("previous"));
        Assert.Equal("5000", Get<Text>("vehicle_price").text);
        // 1 + 8 = 9 clicks reach the last car, priced 50000 with a 0.9 speed.
        for (int i = 0; i < 8; i++)
            Do("click Store_Manager.next_button");
        Assert.False(Shown("next"));
        Assert.Equal("50000", Get<Text>("vehicle_price").text);
        Assert.Equal(0.9f, Get<Slider>("speed_slider").value);
        Do("wait 2");
        Assert.True(Get<SmoothCamera2D>("sc2D").transform.position.x > 89);
        for (int i = 0; i < 9; i++)
            Do("click Store_Manager.previous_button");
        Assert.True(!Shown("previous") && Shown("next") && Shown("start"));
        // Two clicks from index 0 reach car 2, which greenCar marks as owned. NewRun then expects
        // current_vehicle to be 2, not the 5 set directly.
        Data.current_vehicle = 5;
        Data.greenCar = 1;
        Do("click Store_Manager.next_button", "click Store_Manager.next_button");
        NewRun();
        Assert.Equal(2, Data.current_vehicle);
    }

    [Fact]
    public void purchase_with_exactly_enough_and_not_enough_cash()
    {
        // Cash of 5000 matches car 1's price exactly, so the purchase leaves 0 and car 2 cannot
        // then be afforded.
        Data.total_cash = 5000;
        Store();
        Do("click Store_Manager.next_button", "click Store_Manager.purchase_car");
        Assert.True(!Shown("buy") && Shown("start"));
        Assert.Equal("0", Get<Text>("total_cash").text);
        Do("click Store_Manager.next_button", "click Store_Manager.purchase_car");
        Assert.True(Shown("notEnough_cashPanel") && Shown("buy"));
        Do("click Store_Manager.close_notEnough_cashPanel");
        Assert.False(Shown("notEnough_cashPanel"));
        NewRun();
        // Compares the persisted cash, yellowCar, greenCar and current_vehicle in one assertion.
        Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { Data.total_cash, Data.yellowCar, Data.greenCar, Data.current_vehicle });
    }

    [Fact]
    public void rewarded_video_for_cash_and_none_ready()
    {
        Store();
        Do("click Store_Manager.add_cash");
        Assert.True(Shown("rewarded_dialogue"));
        // With no video ready, the dialog stays open and cash stays 0. The label reads Loading,
        // then "Video Not Found!" at 0.7 s, then is empty at 1 s.
        YunBuAdManager.Instance.video_ready = false;
        Do("click Store_Manager.watch_rewardedVideo_forcash");
        Assert.True(Shown("rewarded_dialogue") && Data.total_cash == 0);
        Assert.Equal("Loading", Get<Text>("loading_text_1").text);
        Do("wait 0.7");
        Assert.Equal("Video Not Found!", Get<Text>("loading_text_1").text);
        Do("wait 0.3");
        Assert.True(Shown("rewarded_dialogue") && Get<Text>("loading_text_1").text == "");
        YunBuAdManager.Instance.video_ready = true;
        Do("click Store_Manager.watch_rewardedVideo_forcash");
        Assert.True(!Shown("rewarded_dialogue") && Get<Text>("total_cash").text == "1000");
        Do("click Store_Manager.add_cash", "click Store_Manager.close_rewarded_dialogue");
        Assert.False(Shown("rewarded_dialogue"));
        NewRun();
        Assert.Equal(1000, Data.total_cash);
    }

    [Fact]
    public void all_cars_purchase_unpaid_then_paid()
    {
        Store();
        Do("click Store_Manager.next_button");
        // Do returns output text. Before SetPaysForTests(true) the bundle purchase logs "not paid"
        // and unlocks nothing.
        Assert.Contains("not paid", Do("click Store_Manager.PurchaseCars"));
        Assert.True(Shown("buy") && Data.yellowCar == 0);
        Billing.SetPaysForTests(true);
        Do("click Store_Manager.PurchaseCars");
        Assert.False(Shown("buy") || Shown("purchase_AllCars_Obj"));
        NewRun();
        Assert.True(Data.isPurchasedAllCars && Data.BlueCarNew == 1);
    }

    [Fact]
    public void start_level_loads_the_chosen_level_after_3_s()
    {
        Store();
        // Loading waits 3 s, so the panel still shows at 2.9 s and Level1 is loaded by 3.1 s. The
        // static selected_level picks the level.
        Do("click Store_Manager.Start_level", "wait 2.9");
        Assert.True(Shown("loading_panel"));
        Do("wait 0.2");
        Assert.Equal("Level1", Application.loadedLevelName);
        Store_Manager.selected_level = "Level4";
        Store();
        Do("click Store_Manager.Start_level", "wait 3.1");
        Assert.Equal("Level4", Application.loadedLevelName);
    }

    [Fact]
    public void back_key_closes_dialogs_first_then_menu()
    {
        Store();
        // Escape is expected to close the rewarded dialog first, then the cash panel, and to do
        // nothing while loading. Only from an idle store does it load Menu.
        Do("click Store_Manager.add_cash", "click Store_Manager.next_button", "click Store_Manager.purchase_car", "key escape");
        Assert.True(!Shown("rewarded_dialogue") && Shown("notEnough_cashPanel"));
        Do("key escape");
        Assert.True(!Shown("notEnough_cashPanel") && Application.loadedLevelName == "Store");
        Do("click Store_Manager.Start_level", "key escape");
        Assert.Equal("Store", Application.loadedLevelName);
        Store();
        Do("key escape");
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
