/// <summary>
/// Row shape for a landing strip keyed by ICAO, holding two named ends A and B with coordinates and
/// positions as strings.
/// </summary>
public class LandingStripsObject
{
    [SimpleSQL.PrimaryKey]
	public string ICAO { get; set; }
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
}
