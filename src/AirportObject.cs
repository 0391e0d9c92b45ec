/// <summary>
/// Row shape for airport records that SimpleSQL maps to a table, keyed by ICAO so each code appears
/// at most once; apart from the int ROUTE, every column is a string, including coordinates, tiles
/// and tower values.
/// </summary>
public class AirportObject
{
    [SimpleSQL.PrimaryKey]
	public string ICAO { get; set; }
	public int ROUTE { get; set; }
    public string IATA { get; set; }
	public string NAME { get; set; }
    public string REGION { get; set; }
	public string COUNTRY { get; set; }
    public string LONGITUDE { get; set; }
    public string LATITUDE { get; set; }
	public string U_TILE { get; set; }
    public string V_TILE { get; set; }
	public string TILE_X { get; set; }
    public string TILE_Y { get; set; }
	public string TOWER_X { get; set; }
    public string TOWER_Y { get; set; }
	public string TOWER_ALT { get; set; }
}
