/// <summary>
/// Row shape for runway records read through SimpleSQL, holding two named ends A and B with
/// coordinates and positions, plus midpoint, angle, altitude and float length and width.
/// </summary>
public class AirportRunwayObject
{
    [SimpleSQL.PrimaryKey]
	public string ICAO { get; set; }
    public string AIRPORTNAME { get; set; }
    public string NAMEA { get; set; }
    public string LONGITUDEA { get; set; }
    public string LATITUDEA { get; set; }
	public string XA { get; set; }
	public string YA { get; set; }
    public string NAMEB { get; set; }
    public string LONGITUDEB { get; set; }
    public string LATITUDEB { get; set; }
	public string XB { get; set; }
	public string YB { get; set; }
	public string X_MID { get; set; }
	public string Y_MID { get; set; }
	public string ANGLE { get; set; }
	public string LONG_MID { get; set; }
	public string LAT_MID { get; set; }
	public string ALTITUDE { get; set; }
	public float LENGTH { get; set; }
    public float WIDTH { get; set; }
	public string POS_X_A { get; set; }
	public string POS_Y_A { get; set; }
	public string POS_X_B { get; set; }
	public string POS_Y_B { get; set; }
}
