/*
 * Drives a whole run of the example with no host: it clears the save folder, registers the two
 * scenes, loads the menu, clicks through to career level 1, then drives the car into the level's
 * triggers and advances frames with PlayerLoop.Frame between steps. Buttons and props are found by
 * the GameObject names that Scenes gives them. The exit code is 0 when the career end screen
 * (gameEndUI[2]) is active after the finish triggers, and 1 otherwise.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part. It loads the menu and plays the first career level as a player
/// and the physics would, running frames between the steps.
/// </summary>
public static class Program
{
    static int Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "parking-example-save");
        // Deleting the folder first means nothing an earlier run left there is read when the menu
        // loads.
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        // Register fills SceneManager.scenes before any load, so that loading index 0 finds
        // BuildMenu.
        Scenes.Register();
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();

        Press("Yes");
        // Read after the consent step and before the level, so the later money line shows only
        // what the level added.
        int moneyBefore = Garage.instance.PlayerMoney;
        Console.WriteLine($"Menu: money {moneyBefore:n0}, career unlocked up to level {Garage.instance.unlockedCareer}");
        Press("Career");
        Press("1");
        PlayerLoop.Frame(3);
        Console.WriteLine($"Game scene {SceneManager.GetActiveScene().buildIndex}: career level {PersistentData.instance.selectedLevel}");

        Collider car = InstantiateManager.instance.currentCar.GetComponent<Collider>();
        Rigidbody body = InstantiateManager.instance.carRigidbody;
        UIGame.instance.GearD();
        UIGame.instance.Gas();
        // VehicleController runs no physics, so the speed is set on the body directly.
        body.velocity = new Vector3(0f, 0f, 10f);
        PlayerLoop.Frame(30);
        Console.WriteLine("Green light passed");
        // SendMessage with the car's collider plays the part of a physics trigger entry on the
        // LightGreen prop at z 40.
        GameObject.Find("Green Light").SendMessage("OnTriggerEnter", car);
        PlayerLoop.Frame(30);

        UIGame.instance.GasOff();
        UIGame.instance.Brake();
        // The finish prefab's Front trigger is sent first, then the Back trigger, the order in
        // which a car driving in would reach them.
        GameObject.Find("Front").SendMessage("OnTriggerEnter", car);
        GameObject.Find("Back").SendMessage("OnTriggerEnter", car);
        body.velocity = Vector3.zero;
        PlayerLoop.Frame();

        UIGame ui = UIGame.instance;
        if (!ui.gameEndUI[2].activeSelf)
        {
            Console.WriteLine("The career end screen did not show.");
            return 1;
        }
        Console.WriteLine($"Level complete: traffic lights {ui.trafficLightTxt.text}, signals {ui.signalTxt.text}, bonus {ui.bonusTxt.text}, total {ui.totalTxt.text}");
        Console.WriteLine($"Money: {moneyBefore:n0} -> {PersistentData.instance.playerMoney:n0}");
        Console.WriteLine($"Career unlocked up to level {PersistentData.instance.unlockedCareer}");
        return 0;
    }

    /// <summary>
    /// Finds the button by name, calls its click listeners directly, then runs one frame so their
    /// effects land before the next step.
    /// </summary>
    static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        PlayerLoop.Frame();
    }
}
