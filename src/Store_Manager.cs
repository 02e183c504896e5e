/*
 * Runs the vehicle store screen, where the player steps through all_vehicles by index. For each
 * index it shows either a price with a buy button or a start button, plus fixed stat slider
 * values. Ownership, cash and the chosen vehicle live on data_utility.instance, and each change
 * there is followed by save_data then load_file. Awake reads the saved index before Start uses it
 * to index all_vehicles. Cash is spent per car, raised by 1000 through a rewarded video, or
 * bypassed by an all-cars purchase; Start_level opens selected_level three seconds after showing
 * the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Store_Manager : MonoBehaviour
{

	/// <summary>
	/// Set to the running store in Start. Being static, it keeps its value across scene loads until
	/// another store's Start overwrites it.
	/// </summary>
	public static Store_Manager st_manager;
	/// <summary>
	/// Start_level sets it to false on first use; being static, it then stays false for the rest of
	/// the session.
	/// </summary>
	public static bool showAdmobOnce = true;

	/// <summary>
	/// Prices for vehicle indices 1 to 9, read by both check_Available_Car and purchase_car; the
	/// defaults of 1 can be overridden in the inspector. Index 0 has no price field.
	/// </summary>
	public int yellowCar_price = 1;
	public int greenCar_price = 1;
	public int blueCar_price = 1;
	public int hammerGrey_price = 1;
	public int hammerGreen_price = 1;
	public int goldenCar_price = 1;
	public int whiteCar_price = 1;
	public int RedCarNew_price = 1;
	public int BlueCarNew_price = 1;

	/// <summary>
	/// Each element's index must match the case numbers in check_Available_Car and purchase_car,
	/// and the array length sets where next_button stops.
	/// </summary>
	public GameObject[] all_vehicles;
	public GameObject current_vehicle;
	public GameObject next, previous, buy, start, rewarded_dialogue, notEnough_cashPanel, loading_panel;
	public Text total_cash, vehicle_price;

	/// <summary>
	/// Static index of the vehicle on display. It survives scene loads and is reloaded from saved
	/// data in each Awake.
	/// </summary>
	public static int current_vehicle_no;
	/// <summary>
	/// Scene name opened by start_loading. It is assigned outside this class; Level1 is used while
	/// it is still null.
	/// </summary>
	public static string  selected_level;
	public SmoothCamera2D sc2D;

	/// <summary>
	/// current_Cash is only a working copy used inside purchase_car.
	/// </summary>
	int total_vehicles, current_Cash;
	public Slider speed_slider, brake_slider, engine_torque;
	public Text loading_text_1, loading_text_2;
	/// <summary>
	/// Label that loadingVideo_text animates and set_loading_text clears.
	/// </summary>
	Text loading_text;
	public static bool isStoreVideo;
	public GameObject purchase_AllCars_Obj;
	public Button WatchVideo;
	


	
	/// <summary>
	/// Runs before Start, so current_vehicle_no and total_vehicles are ready when Start indexes
	/// all_vehicles and sets up the arrow buttons.
	/// </summary>
	void Awake ()
	{
		// check_Available_Car writes this saved value back whenever an owned car is shown.
		current_vehicle_no = data_utility.instance.current_vehicle;

		total_vehicles = all_vehicles.Length;

		// Keeps the screen from dimming while the store is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}

	void Start ()
	{
		
		st_manager = this;
		isStoreVideo = true;
		
		// Activates the saved vehicle and leaves the others in their scene state.
		// current_vehicle_no must be below all_vehicles.Length, or this throws
		// IndexOutOfRangeException.
		current_vehicle = all_vehicles [current_vehicle_no];
		current_vehicle.SetActive (true);
		
		check_Available_Car ();
		// The cash label is filled 0.2 seconds after Start instead of immediately.
		Invoke ("show_cash", 0.2f);
		
		loading_text = loading_text_1;



		// Once the all-cars purchase has been made, its offer stays hidden on later visits.
		if (data_utility.instance.isPurchasedAllCars) {
			purchase_AllCars_Obj.SetActive (false);
		} 

		// Runs check_Available_Car again and points the camera at the shown vehicle.
		switch_vehicle ();
		// The previous button is only enabled here and the next button only hidden at the last
		// car; their other states come from the scene.
		if (current_vehicle_no > 0) {
				button_status (previous, true);
		}
		if (current_vehicle_no >= total_vehicles - 1) {
			button_status (next, false);
		}


#region //RewardBasedVideo
		//RewardBasedVideo
		if (YunBuAdManager.Instance.HasVideo("free"))  {

			// The watch-video button is enabled only if a "free" video is ready when the store
			// opens. Nothing here checks availability again later.
			WatchVideo.interactable = true;

		} else {

			WatchVideo.interactable = false;

		}
#endregion //RewardBasedVideo
		

		// Entering the store hides the banner and requests the interstitial under the "home" key.
		YunBuAdManager.Instance.HideBanner();
		YunBuAdManager.Instance.ShowInterstitial("home");

	}


	void Update ()
	{
		// Escape closes the topmost panel first: the rewarded dialog, then the not-enough-cash
		// panel, and otherwise returns to Menu. It does nothing while the loading panel is
		// visible.
		if (Input.GetKeyDown (KeyCode.Escape) && !loading_panel.activeInHierarchy) {
			if (rewarded_dialogue.activeInHierarchy) {
				close_rewarded_dialogue ();
			} else if (notEnough_cashPanel.activeSelf) {
				close_notEnough_cashPanel ();
			} else {
				back ();
			}
		}
	}
	
	public void back ()
	{
		// Loads the Menu scene by name, then plays the click sound.
		Application.LoadLevel ("Menu");
		PlaySound.instance.PlayButtonSound ();
	}
	
	
	
	public void next_button ()
	{
		// The index stays inside all_vehicles only because the next button is hidden at the last
		// index. Example: with 10 vehicles, moving from 8 to 9 reaches total_vehicles - 1 = 9 and
		// hides next.
		current_vehicle_no++;
		
		if (current_vehicle_no >= total_vehicles - 1) {
			button_status (next, false);
		}
		
		button_status (previous, true);
		
		
		switch_vehicle ();
		PlaySound.instance.PlayButtonSound ();
	}
	
	public void previous_button ()
	{
		// Mirrors next_button. Reaching index 0 hides previous, and next is shown again because
		// the index is now below the last one.
		current_vehicle_no--;
		
		if (current_vehicle_no <= 0) {
			button_status (previous, false);
		}
		
		button_status (next, true);
		
		
		switch_vehicle ();
		PlaySound.instance.PlayButtonSound ();
	}
	
	void switch_vehicle ()
	{
		// Refreshes the buttons, price and stats for the new index, then retargets the camera. No
		// vehicle is activated or deactivated here, so the camera moves between cars already
		// placed in the scene.
		check_Available_Car ();
		
		sc2D.target = all_vehicles [current_vehicle_no].transform;
	}
	
	public void Start_level ()
	{
		if (loading_panel) {
			// While this panel is active, Update ignores Escape.
			loading_panel.SetActive (true);
		}

		// The level opens after a fixed 3 second delay while the panel is shown.
		Invoke ("start_loading", 3f);	
		
		if (showAdmobOnce) {
			showAdmobOnce = false;
		}
		
		PlaySound.instance.PlayButtonSound ();
	}
	
	void start_loading ()
	{
		if (selected_level == null) {
			selected_level = "Level1";
		}

		Application.LoadLevel (selected_level);
	}
	
	/// <summary>
	/// For an owned car this hides buy, shows start, hides the price box and saves the index as the
	/// current vehicle, so simply browsing onto an owned car changes the saved selection. For an
	/// unowned car it shows buy and the price. Stat sliders are set either way from hard-coded
	/// values that rise with the index. An index outside 0 to 9 matches no case and changes
	/// nothing.
	/// </summary>
	void check_Available_Car ()
	{
		switch (current_vehicle_no) {
		
			case 0://red car
				// Case 0 has no branch for an unowned car and has no price field. If redCar is not
				// 1, the buttons and price keep whatever state they had before.
				if (data_utility.instance.redCar == 1) {
			
					button_status (buy, false);
					button_status (start, true);

					if (vehicle_price) {
						vehicle_price.text = string.Empty;
						// Hides the price label's parent, the box around the price, not just the
						// text.
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					// save_data then load_file persists the choice and reloads it. The same pair
					// follows every change this class makes to data_utility.
					data_utility.instance.current_vehicle = 0;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				}
				// Stats are applied whether or not the car is owned. Red car example: speed 0.4,
				// brake 0.35, torque 0.5.
				statistics_val (speed_slider, 0.4f);
				statistics_val (brake_slider, 0.35f);
				statistics_val (engine_torque, 0.5f);
			
				break;
		
		
			case 1://yellow car
				if (data_utility.instance.yellowCar == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price) {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 1;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price) {
						// Adding string.Empty converts the int price to text, so 1 becomes "1".
						vehicle_price.text = yellowCar_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.5f);
				statistics_val (brake_slider, 0.4f);
				statistics_val (engine_torque, 0.6f);
			
				break;

			case 2://green car
				
				if (data_utility.instance.greenCar == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price) {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 2;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price) {
						vehicle_price.text = greenCar_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.6f);
				statistics_val (brake_slider, 0.5f);
				statistics_val (engine_torque, 0.65f);
			
				break;


			case 3://blue car
				if (data_utility.instance.blueCar == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price) {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 3;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price) {
						vehicle_price.text = blueCar_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.65f);
				statistics_val (brake_slider, 0.6f);
				statistics_val (engine_torque, 0.7f);
			
				break;


			case 4://hammerGrey car
				if (data_utility.instance.hammerGrey == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price) {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 4;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price) {
						vehicle_price.text = hammerGrey_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.7f);
				statistics_val (brake_slider, 0.7f);
				statistics_val (engine_torque, 0.75f);
			
				break;

			case 5://hammerGreen car
				if (data_utility.instance.hammerGreen == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price)  {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 5;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price)  {
						vehicle_price.text = hammerGreen_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.75f);
				statistics_val (brake_slider, 0.7f);
				statistics_val (engine_torque, 0.78f);
			
				break;



			case 6://goldenCar
				if (data_utility.instance.goldenCar == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price)  {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 6;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price)  {
						vehicle_price.text = goldenCar_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.78f);
				statistics_val (brake_slider, 0.75f);
				statistics_val (engine_torque, 0.8f);
			
				break;

			case 7://whiteCar
				if (data_utility.instance.whiteCar == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price)  {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 7;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price)  {
						vehicle_price.text = whiteCar_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.8f);
				statistics_val (brake_slider, 0.8f);
				statistics_val (engine_torque, 0.87f);
			
				break;

			case 8://RedCarNew
				if (data_utility.instance.RedCarNew == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price)  {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 8;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price)  {
						vehicle_price.text = RedCarNew_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.85f);
				statistics_val (brake_slider, 0.85f);
				statistics_val (engine_torque, 0.9f);
			
				break;

			case 9://BlueCarNew
				if (data_utility.instance.BlueCarNew == 1) {
					button_status (buy, false);
					button_status (start, true);
					if (vehicle_price)  {
						vehicle_price.text = string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (false);
					}
					
					data_utility.instance.current_vehicle = 9;
					data_utility.instance.save_data ();
					data_utility.instance.load_file ();
				} else {
					button_status (buy, true);
					button_status (start, false);
					if (vehicle_price)  {
						vehicle_price.text = BlueCarNew_price + string.Empty;
						vehicle_price.transform.parent.transform.gameObject.SetActive (true);
					}
				}
				statistics_val (speed_slider, 0.9f);
				statistics_val (brake_slider, 0.95f);
				statistics_val (engine_torque, 0.97f);
			
				break;




		}
	}
	
	/// <summary>
	/// Every button visibility change in this class goes through here; a missing reference logs an
	/// error instead of throwing.
	/// </summary>
	void button_status (GameObject obj, bool status)
	{
		if (obj) {
			obj.SetActive (status);
		} else {
			Debug.LogError ("Button Not Found!");
		}
	}
	
	/// <summary>
	/// A missing slider is skipped without any log.
	/// </summary>
	void statistics_val (Slider sld, float val)
	{
		if (sld) {
			sld.value = val;
		}
	}
	
	
	/// <summary>
	/// Buys the vehicle currently displayed. Example: with cash 1000 and yellowCar_price 1,
	/// total_cash becomes 999, yellowCar becomes 1 and index 1 is saved as current. With cash 0 the
	/// not-enough-cash panel opens and nothing is saved. Index 0 has no case, so only the click
	/// sound plays.
	/// </summary>
	public void purchase_car ()
	{
		// Reads the cash into a copy; the price check and subtraction use this copy before it is
		// written back.
		current_Cash = data_utility.instance.total_cash;
		
		
		
		switch (current_vehicle_no) {
			
			
			
			
			case 1:
			if (current_Cash >= yellowCar_price) {
				current_Cash -= yellowCar_price;
				
				// Cash, ownership flag and selection are all set before a single save_data, so
				// they are persisted together.
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.yellowCar = 1;
				data_utility.instance.current_vehicle = 1;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
					
				button_status (buy, false);
				button_status (start, true);
				// Refreshes the cash label right away from data_utility.
				show_cash ();
					
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
					
			} else {
				notEnough_cashPanel.SetActive (true);
			}
			break;
			
			case 2:
			if (current_Cash >= greenCar_price) {
				current_Cash -= greenCar_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.greenCar = 1;
				data_utility.instance.current_vehicle = 2;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
				
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
				
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
				
			} else {
				notEnough_cashPanel.SetActive (true);
			}
			break;
			
			
			case 3:
			if (current_Cash >= blueCar_price) {
				current_Cash -= blueCar_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.blueCar = 1;
				data_utility.instance.current_vehicle = 3;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
				
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
				
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
				
			} else {
				notEnough_cashPanel.SetActive (true);
			}

			break;
			
			
			case 4:
			if (current_Cash >= hammerGrey_price) {
				current_Cash -= hammerGrey_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.hammerGrey = 1;
				data_utility.instance.current_vehicle = 4;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
				
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
				
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
				
			} else {
				notEnough_cashPanel.SetActive (true);
			}
	
			break;
			
			
			
			case 5:
			if (current_Cash >= hammerGreen_price) {
				current_Cash -= hammerGreen_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.hammerGreen = 1;
				data_utility.instance.current_vehicle = 5;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
				
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
				
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
				
			} else {
				notEnough_cashPanel.SetActive (true);
			}

			break;


			case 6:
			if (current_Cash >= goldenCar_price) {
				current_Cash -= goldenCar_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.goldenCar = 1;
				data_utility.instance.current_vehicle = 6;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
					
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
					
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
					
			} else {
				notEnough_cashPanel.SetActive (true);
			}

			break;



			case 7:
			if (current_Cash >= whiteCar_price) {
				current_Cash -= whiteCar_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.whiteCar = 1;
				data_utility.instance.current_vehicle = 7;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
					
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
					
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
					
			} else {
				notEnough_cashPanel.SetActive (true);
			}
	
			break;


			case 8:
			if (current_Cash >= RedCarNew_price) {
				current_Cash -= RedCarNew_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.RedCarNew = 1;
				data_utility.instance.current_vehicle = 8;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
					
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
					
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
					
			} else {
				notEnough_cashPanel.SetActive (true);
			}

			break;


			case 9:
			if (current_Cash >= BlueCarNew_price) {
				current_Cash -= BlueCarNew_price;
				
				data_utility.instance.total_cash = current_Cash;
				data_utility.instance.BlueCarNew = 1;
				data_utility.instance.current_vehicle = 9;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();
					
				button_status (buy, false);
				button_status (start, true);
				show_cash ();
					
				if (vehicle_price) {
					vehicle_price.text = string.Empty;
					vehicle_price.transform.parent.transform.gameObject.SetActive (false);
				}
					
			} else {
				notEnough_cashPanel.SetActive (true);
			}

			break;


		}


		PlaySound.instance.PlayButtonSound ();
		
	}

	public void PurchaseCars()
	{
		// Starts the in-app purchase of the "all_cars" product and passes purchasedAllCars as the
		// callback for Billing to invoke.
		Billing.Purchase ("all_cars", purchasedAllCars);
	}

	public void purchasedAllCars()
	{
		// Sets every ownership flag from yellowCar to BlueCarNew plus isPurchasedAllCars, then
		// saves once. The button and price changes below affect only the vehicle on display; other
		// indices update through check_Available_Car when the player steps to them.
		data_utility.instance.isPurchasedAllCars = true;
		data_utility.instance.yellowCar = 1;
		data_utility.instance.greenCar = 1;
		data_utility.instance.blueCar = 1;
		data_utility.instance.hammerGrey = 1;
		data_utility.instance.hammerGreen = 1;
		data_utility.instance.goldenCar = 1;
		data_utility.instance.whiteCar = 1;
		data_utility.instance.RedCarNew = 1;
		data_utility.instance.BlueCarNew = 1;
		data_utility.instance.save_data ();

		data_utility.instance.load_file ();
		
		button_status (buy, false);
		button_status (start, true);
		
		if (vehicle_price) {
			vehicle_price.text = string.Empty;
			vehicle_price.transform.parent.transform.gameObject.SetActive (false);
		}

		if (purchase_AllCars_Obj) {
			purchase_AllCars_Obj.SetActive(false);
		}

		if (buy) {
			buy.SetActive(false);
		}

	}
	
	public void add_cash ()
	{
		// Only opens the dialog; the reward itself comes from grant_reward.
		rewarded_dialogue.SetActive (true);
		
		PlaySound.instance.PlayButtonSound ();
	}
	
	/// <summary>
	/// Reads total_cash from data_utility on every call, so the label reflects whatever was saved
	/// just before.
	/// </summary>
	void show_cash ()
	{
		if (total_cash) {
			total_cash.text = data_utility.instance.total_cash + string.Empty;
		} else {
			Debug.Log ("total_cash Not Found");
		}
	}
	
	public void close_rewarded_dialogue ()
	{
		// Also halts loadingVideo_text if it is still running, leaving the label at its last text.
		StopAllCoroutines ();
		rewarded_dialogue.SetActive (false);
		
		
		PlaySound.instance.PlayButtonSound ();
	}
	
	public void watch_rewardedVideo_forcash ()
	{
		// Button entry point that only forwards to grant_reward.
		grant_reward ();
	}
	
	/// <summary>
	/// When no video is ready, the dialog stays open and loadingVideo_text shows "Loading"... then
	/// "Video Not Found!".
	/// </summary>
	public void grant_reward ()
	{
		if (YunBuAdManager.Instance.HasVideo("free"))  {
			// The callback adds 1000 to total_cash (for example 250 becomes 1250), saves and
			// reloads, refreshes the label, then closes the dialog.
			YunBuAdManager.Instance.ShowVideo("free", true, ((int onFinish) => {
				data_utility.instance.total_cash += 1000;
				data_utility.instance.save_data ();
				data_utility.instance.load_file ();

				show_cash ();
				close_rewarded_dialogue ();
			}));
		} else {
			// Started by its string name. It ends through set_loading_text, or sooner if
			// close_rewarded_dialogue stops all coroutines.
			StartCoroutine ("loadingVideo_text");
		}

	}
	
	public void close_notEnough_cashPanel ()
	{
		notEnough_cashPanel.SetActive (false);
		
		PlaySound.instance.PlayButtonSound ();
	}
	

	/// <summary>
	/// Animated "Loading" text driven by a counter, one step per frame since WaitForSeconds(0)
	/// resumes next frame; dots cycle every 3 frames, "Video Not Found!" appears at step 37 and
	/// clears at 50. grant_reward starts it when no video is ready.
	/// </summary>
	IEnumerator loadingVideo_text () 
	{
		// Writes to whichever loading label is active in the hierarchy, and falls back to
		// loading_text_2 otherwise.
		if (loading_text_1.gameObject.activeInHierarchy) {
			loading_text = loading_text_1;
		} else {
			loading_text = loading_text_2;
		}

		// j is a float but still compares exactly against these small whole numbers. The body runs
		// 51 times, with j going from 1 to 51 at the checks.
		float j = 0;
		while (j <= 50) {
			j++;

			if (j == 1) {
				
				loading_text.text = "Loading";
				
			} else if (j == 4) {
				
				loading_text.text = "Loading.";
				
			} else if (j == 7) {
				
				loading_text.text = "Loading..";
				
			} else if (j == 10) {
				
				loading_text.text = "Loading...";
				
			} else if (j == 13) {
				
				loading_text.text = "Loading";
				
			} else if (j == 16) {
				
				loading_text.text = "Loading.";
				
			} else if (j == 19) {
				
				loading_text.text = "Loading..";
				
			} else if (j == 22) {
				
				loading_text.text = "Loading...";
				
			} else if (j == 25) {
				
				loading_text.text = "Loading";
				
			} else if (j == 28) {
				
				loading_text.text = "Loading.";
				
			} else if (j == 31) {
				
				loading_text.text = "Loading..";
				
			} else if (j == 34) {
				
				loading_text.text = "Loading...";
				
			} else if (j == 37) {
				
				loading_text.text = "Video Not Found!";
				
			} else if (j == 50) {
				
				loading_text.text = string.Empty;
				
			}
			
			yield return new WaitForSeconds (0f);
		}
		
		// After the last step, clears the label and stops the coroutines on this component.
		set_loading_text ();
	}
	
	void set_loading_text () {
		
		// Also ends any other coroutine started on this component.
		StopAllCoroutines ();
		
		loading_text.text = string.Empty;
	}
}
