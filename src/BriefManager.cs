/*
 * Fills the labels of a flight briefing screen each time the screen is enabled. It takes one entry
 * at the same index from each of ten parallel string lists set in the inspector, and wraps each
 * entry in bold NGUI colour markup. The index comes from the level-select menu's briefCache.
 */
using UnityEngine;
using System.Collections.Generic;

public class BriefManager : MonoBehaviour {
    public static BriefManager Instance;

    //Defined by Inspector
    public UILabel DeparturePoint, DepartureTime, Brief, FuelHours, FuelMinutes, DestinationAirport, EstHours, EstMinutes, TotalOnboard, Weather;

    public List<string> DeparturePointList = new List<string>();

    public List<string> DepartureTimeList = new List<string>();

    /// <summary>
    /// TextArea lets the long brief texts be edited as multi-line fields in the inspector.
    /// </summary>
    [TextArea(0, int.MaxValue)]
    public List<string> BriefList = new List<string>();

    public List<string> FuelHoursList = new List<string>();

    public List<string> FuelMinutesList = new List<string>();

    public List<string> DestinationAirportList = new List<string>();

    public List<string> EstHoursList = new List<string>();

    public List<string> EstMinutesList = new List<string>();

    public List<string> TotalOnboardList = new List<string>();

    public List<string> WeatherList = new List<string>();

    void Awake() {
        Instance = this;
    }

    void OnEnable() {
        // briefCache is treated as one-based, so a briefCache of 1 reads index 0. Every list must
        // hold at least briefCache entries, or the indexing throws.
        int i = Menu_LevelSelect_NGUI.Instance.briefCache - 1;
        // The bracketed hex code sets the text colour and [-] restores the previous one. Place and
        // time fields share one colour, fuel and duration figures another, and the brief a third.
        DeparturePoint.text = "[b][555555]" + DeparturePointList[i] + "[-][/b]";
        DepartureTime.text = "[b][555555]" + DepartureTimeList[i] + "[-][/b]";
        Brief.text = "[b][2C7694]" + BriefList[i] + "[-][/b]";
        FuelHours.text = "[b][20840A]" + FuelHoursList[i] + "[-][/b]";
        FuelMinutes.text = "[b][20840A]" + FuelMinutesList[i] + "[-][/b]";
        DestinationAirport.text = "[b][555555]" + DestinationAirportList[i] + "[-][/b]";
        EstHours.text = "[b][20840A]" + EstHoursList[i] + "[-][/b]";
        EstMinutes.text = "[b][20840A]" + EstMinutesList[i] + "[-][/b]";
        TotalOnboard.text = "[b][20840A]" + TotalOnboardList[i] + "[-][/b]";
        Weather.text = "[b][555555]" + WeatherList[i] + "[-][/b]";
    }
}
