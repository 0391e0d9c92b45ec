/*
 * Row shape for an airport radio record read through SimpleSQL and keyed by ICAO, pairing string
 * frequency and names with a float bounding box of latitude and longitude limits, centre and area.
 */
using UnityEngine;

public class AirportRadioObject
{
    [SimpleSQL.PrimaryKey]
	public string ICAO { get; set; }
	public string FREQ { get; set; }
	public string RADIO_NAME { get; set; }
	public string RADIO_TYPE { get; set; }
	public float BB_MIN_LAT { get; set; }
	public float BB_MAX_LAT { get; set; }
	public float BB_MIN_LONG { get; set; }
	public float BB_MAX_LONG { get; set; }
	public float BB_CENTER_LAT { get; set; }
	public float BB_CENTER_LONG { get; set; }
	public float BB_AREA { get; set; }
	public string LAT_COORDS { get; set; }
	public string LONG_COORDS { get; set; }
}
