/// <summary>
/// Row shape for a city record keyed by city name, holding coordinates, country and tile indices as
/// strings.
/// </summary>
public class CityObject
{
	[SimpleSQL.PrimaryKey]
	public string CITY { get; set; }
	public string LONGITUDE { get; set; }
	public string LATITUDE { get; set; }
	public string COUNTRY { get; set; }
	public string COUNTRY_CODE { get; set; }
	public string U_TILE { get; set; }
	public string V_TILE { get; set; }
	public string TILE_X { get; set; }
	public string TILE_Y { get; set; }
}
