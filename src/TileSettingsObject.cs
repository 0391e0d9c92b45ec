/// <summary>
/// Row shape for per-tile settings keyed by U_TILE, with every other column stored as a string.
/// </summary>
public class TileSettingsObject
{
    [SimpleSQL.PrimaryKey]
	public string U_TILE { get; set; }
	public string V_TILE { get; set; }
	public string TYPEPRIO { get; set; }
	public string CUSTOM_TILES { get; set; }
	public string U_GAME_TILE { get; set; }
	public string V_GAME_TILE { get; set; }
	public string UV_STR { get; set; }
}
