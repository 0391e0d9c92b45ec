/*
 * Builds every aircraft the game knows about when Unity first calls Start, and stores them in two
 * static collections: a list of manufacturer names, and a dictionary that maps each aircraft's
 * MY_KEY to one AircraftObject. Each aircraft block sets handling numbers first. It then builds
 * one AircraftInteriorObject per cabin, each with a camera pose, a list of two-point request zones
 * and a list of ToiletObject spots. Prices, price strings and seat counts are set only after every
 * aircraft exists, and only then is each one stored. Other code reads the statics directly, so
 * nothing is usable before Start. old_reset walks the same stored objects later and resets their
 * cabin state in place.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a MonoBehaviour only so that Unity will call Start. The instance keeps no state of its
/// own, and everything it builds goes into the two static fields. It has to sit on an active object
/// in a loaded scene, or Start never runs and both statics stay unassigned. If two copies run
/// Start, the later one replaces both collections with fresh objects.
/// </summary>
public class planes_library : MonoBehaviour {

	/// <summary>
	/// Maps MY_KEY to its aircraft. Nothing in this class assigns it before Start, so it is null
	/// until then, and every Start swaps in a new dictionary. Code that cached the earlier
	/// reference keeps the earlier aircraft, and old_reset no longer reaches them. Unity does not
	/// fix the order of Start calls across components unless an execution order is set, so a reader
	/// in another component's Start may run before this one.
	/// </summary>
	public static Dictionary<string,AircraftObject> aircrafts_library;
	/// <summary>
	/// Manufacturer names, in the order they are added. Every MANUFACTURER string set in Start
	/// appears here with the same spelling. To keep that true, an aircraft with a new MANUFACTURER
	/// value needs its name added here as well. Like the dictionary, this list is null until Start
	/// and is rebuilt on every Start.
	/// </summary>
	public static List<string> aircraft_manufacturers;

	// Use this for initialization
	void Start () {
		// A fresh map for this run. Aircraft are put into it only at the very end of Start, after
		// prices and seats are set, so every stored entry is complete when it is read.
		aircrafts_library = new Dictionary<string, AircraftObject>();

		// Seven names. A List does not check for duplicates, so adding a name twice would give two
		// separate entries.
		aircraft_manufacturers = new List<string>();
		aircraft_manufacturers.Add("Boeing");
		aircraft_manufacturers.Add("Airbus");
		aircraft_manufacturers.Add("MD");
		aircraft_manufacturers.Add("ATR");
		aircraft_manufacturers.Add("Concorde");
		aircraft_manufacturers.Add("Fokker");
		aircraft_manufacturers.Add("Saab");

		// CONCORDE ///////////////////////////////////////////////////////////////////////////////////////
		AircraftObject concorde = new AircraftObject();
		// AIRLINES is a plain string array with a fixed size, kept in the order written. The same
		// airline string appears on many aircraft, so it identifies nothing on its own. Spelling
		// variants of a name count as different strings.
		concorde.AIRLINES = new string[]{"British Airways", "Air France"};
		concorde.MANUFACTURER = "Concorde";
		concorde.MODEL = "Concorde";
		// The camera pair is set per aircraft with no shared constant. The wide-body blocks below
		// each repeat the same pair, 7.02 and 2.18, so changing one aircraft's pair leaves every
		// other aircraft unchanged.
		concorde.CAMERA_DISTANCE = 4.62f;
		concorde.CAMERA_HEIGHT = 1.31f;
		// MY_KEY becomes this aircraft's dictionary key at the end of Start. It is written by
		// hand, not built from MANUFACTURER and MODEL. Here all three are the same single word,
		// while the MD block joins its manufacturer and model into the key. Keys must stay unique,
		// because the indexer used for storing silently replaces an earlier entry that has the
		// same key.
		concorde.MY_KEY = "Concorde";
		// ACCELERATION, MAX_SPEED, TORQUE_SPEED and GRAVITY_AT_SPEED are raw tuning numbers with
		// no conversion here. Across the catalogue ACCELERATION runs from 0.05 to 0.07 and
		// MAX_SPEED from 60 to 100. This block holds the only MAX_SPEED of 100.
		concorde.ACCELERATION = 0.05f;
		concorde.MAX_SPEED = 100f;
		concorde.TORQUE_SPEED = 4.8f;
		concorde.GRAVITY_AT_SPEED = 38f;
		// An integer cap set per aircraft. Values in this catalogue run from 3 to 5, and only B747
		// uses 5.
		concorde.MAX_FLIGHT_ATTENDANTS = 4;
		// The list has to exist before the cabin is added to it at the end of the block; adding to
		// a null list would throw.
		concorde.INTERIORS_LIST = new List<AircraftInteriorObject>();
		// MAX_DISTANCE is a whole number with no unit conversion here. Across the catalogue it
		// runs from 600 on SAAB to 26000 on Airbus380, and 8000 here is the third largest.
		concorde.MAX_DISTANCE = 8000;

		// Generate the interior for this aircraft!
		AircraftInteriorObject concordeCoach = new AircraftInteriorObject();
		// label names the cabin. Labels repeat across aircraft, so they only tell cabins apart
		// within one aircraft. Airbus380 uses suffixed labels to keep its two business cabins
		// distinct.
		concordeCoach.label = "Coach";
		// A per-cabin request cap. Values here run from 3, in the smallest first-class cabins, to
		// 12, in the three largest Airbus380 cabins.
		concordeCoach.MAX_PASSANGER_REQUESTS = 8;
		// The camera position and rotation are stored as Vector3 values. The MD coach below uses
		// exactly the same two vectors. Vector3 is a struct, so each cabin holds its own copy, and
		// editing one cabin's vector never moves another cabin's.
		concordeCoach.interior_camera_position = new Vector3(-0.1729f, -2.6874f, 1.11852f);
		concordeCoach.interior_camera_rotation = new Vector3(70.25907f, 97.55f, 338.4835f);
		// valid_req_points holds one inner list per zone, and each inner list is a pair: the point
		// marked top left, then the point marked bottom right. The first zone here spans x 163 to
		// 813 and y 63 to 449. The top-left point is the one with the larger y (449 against 63),
		// so in this space "top" means the higher y value.
		concordeCoach.valid_req_points = new List<List<Vector2>>();
		// row1 is a List, which is a reference type. What valid_req_points stores is the list
		// object itself, not a snapshot of its contents.
		List<Vector2> row1 = new List<Vector2>();
		row1.Add(new Vector2(163, 449)); // Top left.
		row1.Add(new Vector2(813, 63));  // Bot right.
		concordeCoach.valid_req_points.Add(row1);
		// row1 has to point at a new list before the second pair is added. Reusing the old one
		// would add the same list to valid_req_points twice and grow the first zone to four
		// points.
		row1 = new List<Vector2>();
		// The second zone sits slightly higher and further right than the first: x 193 to 851, y
		// 113 to 505.
		row1.Add(new Vector2(193, 505)); // Top left.
		row1.Add(new Vector2(851, 113));  // Bot right.
		concordeCoach.valid_req_points.Add(row1);
		// Each cabin gets a new toilet list, and no two cabins share one, so dirtying a toilet in
		// one cabin leaves the others unchanged.
		concordeCoach.toilets = new List<ToiletObject>();
		// old_reset writes dirty_percent through a foreach variable, which C# only allows when
		// ToiletObject is a class. It is therefore a reference type, and each spot needs its own
		// new instance.
		ToiletObject bathroom = new ToiletObject();
		// Every toilet starts clean at 0, the same value old_reset writes back.
		bathroom.dirty_percent = 0;
		// A single point per toilet, given in the same kind of whole-number pairs as the request
		// zones.
		bathroom.position = new Vector2(110, 450);
		concordeCoach.toilets.Add(bathroom);
		// bathroom is pointed at a new object before the next spot is filled. Setting fields on
		// the old object instead would move the toilet that is already in the list.
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(139, 497);
		concordeCoach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(853, 57);
		concordeCoach.toilets.Add(bathroom);
		// concorde has a single cabin, so its INTERIORS_LIST holds one entry, at index 0.
		concorde.INTERIORS_LIST.Add(concordeCoach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// MADONNELL8-2 ////////////////////////////////////////////////////////////////////
		AircraftObject MD = new AircraftObject();
		// Four airline strings. Two of them differ only by a suffix and are kept as separate
		// entries.
		MD.AIRLINES = new string[]{"American Airlines", "Scandinavian Airlines", "Scandinavian Airlines Old", "Alitalia"};
		MD.MANUFACTURER = "MD";
		MD.MODEL = "82";
		// A camera pair close to concorde's, slightly nearer (4.26 against 4.62) and slightly
		// higher (1.37 against 1.31).
		MD.CAMERA_DISTANCE = 4.26f;
		MD.CAMERA_HEIGHT = 1.37f;
		// MODEL holds only "82", while MY_KEY prefixes the manufacturer string. A lookup in
		// aircrafts_library has to use MY_KEY; using MODEL would find nothing.
		MD.MY_KEY = "MD82";
		MD.ACCELERATION = 0.07f;
		MD.MAX_SPEED = 60f;
		MD.TORQUE_SPEED = 4.3f;
		MD.GRAVITY_AT_SPEED = 30f;
		MD.MAX_FLIGHT_ATTENDANTS = 4;
		MD.INTERIORS_LIST = new List<AircraftInteriorObject>();
		// The same MAX_DISTANCE as B737, 2000. Only SAAB, FOKKER28, FOKKER50 and ATR72 are lower.
		MD.MAX_DISTANCE = 2000;

		// Generate the interior for this aircraft!
		AircraftInteriorObject MDCoach = new AircraftInteriorObject();
		// MD has one cabin, with the same label the other single-cabin aircraft use.
		MDCoach.label = "Coach";
		MDCoach.MAX_PASSANGER_REQUESTS = 8;
		// These two vectors are identical to the concorde coach's values, not derived from them.
		MDCoach.interior_camera_position = new Vector3(-0.1729f, -2.6874f, 1.11852f);
		MDCoach.interior_camera_rotation = new Vector3(70.25907f, 97.55f, 338.4835f);
		MDCoach.valid_req_points = new List<List<Vector2>>();
		// row3 is a new local, used only in this block. It follows the same two-point pattern as
		// row1.
		List<Vector2> row3 = new List<Vector2>();
		row3.Add(new Vector2(171, 458)); // Top left.
		row3.Add(new Vector2(847, 55));  // Bot right.
		MDCoach.valid_req_points.Add(row3);
		// A fresh list again, so the first MD zone keeps its two points. The second zone is
		// narrower on the right: x 201 to 744, against 171 to 847 for the first.
		row3 = new List<Vector2>();
		row3.Add(new Vector2(201, 518)); // Top left.
		row3.Add(new Vector2(744, 187));  // Bot right.
		MDCoach.valid_req_points.Add(row3);
		// Three toilets, like the concorde coach, but at different points.
		MDCoach.toilets = new List<ToiletObject>();
		// bathroom is the variable declared in the concorde block. It is given a new object here,
		// so the concorde toilets already stored keep their positions.
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(150, 504);
		MDCoach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		// The second and third spots, (853, 15) and (899, 53), lie near each other at the right
		// edge of the zones.
		bathroom.position = new Vector2(853, 15);
		MDCoach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(899, 53);
		MDCoach.toilets.Add(bathroom);
		// MD also ends with a single cabin, at index 0.
		MD.INTERIORS_LIST.Add(MDCoach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the 737 interior!
		AircraftObject B737 = new AircraftObject();
		// Fifteen airline strings over two source lines. The line break is only layout inside one
		// array initializer.
		B737.AIRLINES = new string[]{"British Airways", "Scandinavian Airlines", "Air Berlin", "Easy Jet", "Garuda Indonesia", "KLM", "Ryan Air", "Thompson", 
			"American Airlines", "Air China", "Air Canada", "Qantas", "Scandinavian Airlines Old", "Turkish Airlines", "Lion Air"};
		B737.MANUFACTURER = "Boeing";
		B737.MODEL = "737";
		// A pair of 4.74 and 1.66, a little further and higher than MD.
		B737.CAMERA_DISTANCE = 4.74f;
		B737.CAMERA_HEIGHT = 1.66f;
		// MY_KEY joins manufacturer and model, matching the pattern of the MD block.
		B737.MY_KEY = "Boeing737";
		B737.ACCELERATION = 0.07f;
		B737.MAX_SPEED = 60f;
		B737.TORQUE_SPEED = 5f;
		B737.GRAVITY_AT_SPEED = 25f;
		// Three attendants, one fewer than concorde and MD.
		B737.MAX_FLIGHT_ATTENDANTS = 3;
		// MAX_DISTANCE is set before INTERIORS_LIST here and after it in earlier blocks. The field
		// assignments are independent, so their order inside a block does not matter.
		B737.MAX_DISTANCE = 2000;
		B737.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// B737 has a single coach cabin.
		AircraftInteriorObject B737_Coach = new AircraftInteriorObject();
		B737_Coach.label = "Coach";
		B737_Coach.MAX_PASSANGER_REQUESTS = 8;
		// The position differs from the concorde and MD coaches, while the rotation on the next
		// line is the same vector they use.
		B737_Coach.interior_camera_position = new Vector3(-0.38f, -4.35f, 0.73f);
		B737_Coach.interior_camera_rotation = new Vector3(70.25907f, 97.55f, 338.4835f);
		B737_Coach.valid_req_points = new List<List<Vector2>>();
		// row2 follows the same pair pattern. Its first zone spans x 141 to 790 and y 77 to 465.
		List<Vector2> row2 = new List<Vector2>();
		row2.Add(new Vector2(141, 465)); // Top left.
		row2.Add(new Vector2(790, 77));  // Bot right.
		B737_Coach.valid_req_points.Add(row2);
		// New list for the second zone, x 210 to 832 and y 122 to 503.
		row2 = new List<Vector2>();
		row2.Add(new Vector2(210, 503)); // Top left.
		row2.Add(new Vector2(832, 122));  // Bot right.
		B737_Coach.valid_req_points.Add(row2);

		// Three toilet spots; the last two, (798, 21) and (847, 74), lie near each other.
		B737_Coach.toilets = new List<ToiletObject>();
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(127, 512);
		B737_Coach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(798, 21);
		B737_Coach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(847, 74);
		B737_Coach.toilets.Add(bathroom);
		// B737 ends with one cabin, at index 0.
		B737.INTERIORS_LIST.Add(B737_Coach);
		/////////////////////////////////////////////////////////////////////////////////////////

		AircraftObject B747 = new AircraftObject();
		// Twelve airline strings, several also found on B737 and Boeing777.
		B747.AIRLINES = new string[]{"Virgin Atlantic", "Air France", "British Airways", "KLM", "Singapore Airlines", "Air China", "Air Canada", "Qantas", "Scandinavian Airlines Old",
			"Asiana", "Asiana Old", "United"};
		B747.MANUFACTURER = "Boeing";
		B747.MODEL = "747";
		// The largest CAMERA_DISTANCE in the catalogue, 7.42, with a height of 2.17.
		B747.CAMERA_DISTANCE = 7.42f;
		B747.CAMERA_HEIGHT = 2.17f;
		B747.MY_KEY = "Boeing747";
		B747.ACCELERATION = 0.06f;
		B747.MAX_SPEED = 70f;
		// A TORQUE_SPEED of 2 is the lowest in the catalogue; every other aircraft is between 4
		// and 5.
		B747.TORQUE_SPEED = 2f;
		B747.GRAVITY_AT_SPEED = 30f;
		// Only B747 allows five attendants.
		B747.MAX_FLIGHT_ATTENDANTS = 5;
		// 6000, the same as Airbus340.
		B747.MAX_DISTANCE = 6000;
		B747.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// First class
		AircraftInteriorObject B747_FirstClass = new AircraftInteriorObject();
		// The first of four B747 cabins. It caps requests at 3 and gets three zones and one
		// toilet.
		B747_FirstClass.label = "First Class";
		B747_FirstClass.MAX_PASSANGER_REQUESTS = 3;
		// All four B747 cabin cameras share y -8.43 and differ mostly in z: 3.71 here, 2.66 for
		// Business Class, 2.7 for the upper cabin and -0.41 for Coach. The upper cabin and Coach
		// also move x to -0.83.
		B747_FirstClass.interior_camera_position = new Vector3(.38f, -8.43f, 3.71f);
		B747_FirstClass.interior_camera_rotation = new Vector3(78.2f, 81.56f, 320.85f);
		// Three zones for this cabin, each built in a fresh row5 list.
		B747_FirstClass.valid_req_points = new List<List<Vector2>>();
		// row5 is declared here and reused by every B747 cabin. Each zone needs a new list,
		// because the previous one is already stored.
		List<Vector2> row5 = new List<Vector2>();
		row5.Add(new Vector2(249, 392)); // Top left.
		row5.Add(new Vector2(344, 307));  // Bot right.
		B747_FirstClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(326, 392)); // Top left.
		row5.Add(new Vector2(381, 394));  // Bot right.
		B747_FirstClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(297, 487)); // Top left.
		row5.Add(new Vector2(419, 443));  // Bot right.
		B747_FirstClass.valid_req_points.Add(row5);
		// A single toilet at (389, 226).
		B747_FirstClass.toilets = new List<ToiletObject>();
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(389, 226);
		B747_FirstClass.toilets.Add(bathroom);

		// Business class
		AircraftInteriorObject B747_BusinessClass = new AircraftInteriorObject();
		// Business Class caps requests at 6 and gets six zones and four toilets.
		B747_BusinessClass.label = "Business Class";
		B747_BusinessClass.MAX_PASSANGER_REQUESTS = 6;
		// The same x and y as First Class but a lower z. Its rotation is identical to First Class.
		B747_BusinessClass.interior_camera_position = new Vector3(.38f, -8.43f, 2.66f);
		B747_BusinessClass.interior_camera_rotation = new Vector3(78.2f, 81.56f, 320.85f);
		// Six zones. The first three lie at lower x (278 to 465) and the last three further right
		// (523 to 809).
		B747_BusinessClass.valid_req_points = new List<List<Vector2>>();
		row5 = new List<Vector2>();
		row5.Add(new Vector2(278, 340)); // Top left.
		row5.Add(new Vector2(353, 296));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(316, 395)); // Top left.
		row5.Add(new Vector2(393, 383));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(335, 511)); // Top left.
		row5.Add(new Vector2(465, 429));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(523, 190)); // Top left.
		row5.Add(new Vector2(702, 87));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(576, 259)); // Top left.
		row5.Add(new Vector2(759, 149));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(625, 332)); // Top left.
		row5.Add(new Vector2(809, 218));  // Bot right.
		B747_BusinessClass.valid_req_points.Add(row5);
		// Four toilets, spread from x 232 to 564.
		B747_BusinessClass.toilets = new List<ToiletObject>();
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(232, 332);
		B747_BusinessClass.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(379, 234);
		B747_BusinessClass.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(468, 174);
		B747_BusinessClass.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(564, 324);
		B747_BusinessClass.toilets.Add(bathroom);

		// Business class top
		AircraftInteriorObject B747_BusinessClassUpper = new AircraftInteriorObject();
		// The upper cabin is built here, but it is added to INTERIORS_LIST last, after Coach.
		B747_BusinessClassUpper.label = "Business Class Upper";
		// A cap of 4, between First Class at 3 and Business Class at 6.
		B747_BusinessClassUpper.MAX_PASSANGER_REQUESTS = 4;
		// Position x and the rotation match Coach below, not the main-deck Business Class, whose
		// rotation y is 81.56 against 79.5 here.
		B747_BusinessClassUpper.interior_camera_position = new Vector3(-.83f, -8.43f, 2.7f);
		B747_BusinessClassUpper.interior_camera_rotation = new Vector3(78.2f, 79.5f, 320.85f);
		// Four zones, alternating between a small one and a wide one.
		B747_BusinessClassUpper.valid_req_points = new List<List<Vector2>>();
		row5 = new List<Vector2>();
		row5.Add(new Vector2(270, 374)); // Top left.
		row5.Add(new Vector2(310, 346));  // Bot right.
		B747_BusinessClassUpper.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(376, 307)); // Top left.
		row5.Add(new Vector2(588, 176));  // Bot right.
		B747_BusinessClassUpper.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(311, 445)); // Top left.
		row5.Add(new Vector2(351, 429));  // Bot right.
		B747_BusinessClassUpper.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(424, 377)); // Top left.
		row5.Add(new Vector2(641, 249));  // Bot right.
		B747_BusinessClassUpper.valid_req_points.Add(row5);
		// One toilet at (674, 191).
		B747_BusinessClassUpper.toilets = new List<ToiletObject>();
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(674, 191);
		B747_BusinessClassUpper.toilets.Add(bathroom);

		// Coach Class
		AircraftInteriorObject B747_Coach = new AircraftInteriorObject();
		// Coach caps requests at 8, the same as the single-cabin coaches.
		B747_Coach.label = "Coach";
		B747_Coach.MAX_PASSANGER_REQUESTS = 8;
		// Shares x and y with the upper cabin; only z differs, -0.41 against 2.7.
		B747_Coach.interior_camera_position = new Vector3(-.83f, -8.43f, -0.41f);
		B747_Coach.interior_camera_rotation = new Vector3(78.2f, 79.5f, 320.85f);
		// Six zones, from x 87 up to 804.
		B747_Coach.valid_req_points = new List<List<Vector2>>();
		row5 = new List<Vector2>();
		row5.Add(new Vector2(87, 458)); // Top left.
		row5.Add(new Vector2(283, 340));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(98, 548)); // Top left.
		row5.Add(new Vector2(332, 426));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(232, 570)); // Top left.
		row5.Add(new Vector2(362, 485));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(412, 263)); // Top left.
		row5.Add(new Vector2(642, 136));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(456, 326)); // Top left.
		row5.Add(new Vector2(804, 133));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		row5 = new List<Vector2>();
		row5.Add(new Vector2(479, 413)); // Top left.
		row5.Add(new Vector2(743, 248));  // Bot right.
		B747_Coach.valid_req_points.Add(row5);
		// Four toilets. The last two, (807, 52) and (833, 93), lie near each other.
		B747_Coach.toilets = new List<ToiletObject>();
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(296, 289);
		B747_Coach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(382, 431);
		B747_Coach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(807, 52);
		B747_Coach.toilets.Add(bathroom);
		bathroom = new ToiletObject();
		bathroom.dirty_percent = 0;
		bathroom.position = new Vector2(833, 93);
		B747_Coach.toilets.Add(bathroom);

		// Cabins are added in this order, not in the order they were built: index 0 First Class, 1
		// Business Class, 2 Coach, 3 Business Class Upper. Anything that reads interiors by index
		// depends on this order.
		B747.INTERIORS_LIST.Add(B747_FirstClass);
		B747.INTERIORS_LIST.Add(B747_BusinessClass);
		B747.INTERIORS_LIST.Add(B747_Coach);
		B747.INTERIORS_LIST.Add(B747_BusinessClassUpper);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Airbus A380 ////////////////////////////////////////////////////////////////////
		AircraftObject Airbus380 = new AircraftObject();
		// Three airline strings.
		Airbus380.AIRLINES = new string[]{"Emirates", "Lufthansa", "Qantas"};
		Airbus380.MANUFACTURER = "Airbus";
		Airbus380.MODEL = "380";
		// Shares the 7.02 and 2.18 camera pair with Airbus340, Boeing767, Boeing787 and Boeing777.
		// Its handling set of 0.06, 75, 4 and 30 is also shared with MD11.
		Airbus380.CAMERA_DISTANCE = 7.02f;
		Airbus380.CAMERA_HEIGHT = 2.18f;
		Airbus380.MY_KEY = "Airbus380";
		Airbus380.ACCELERATION = 0.06f;
		Airbus380.MAX_SPEED = 75f;
		Airbus380.TORQUE_SPEED = 4f;
		Airbus380.GRAVITY_AT_SPEED = 30f;
		Airbus380.MAX_FLIGHT_ATTENDANTS = 4;
		// 26000, the largest MAX_DISTANCE, well above Boeing777's 9100 and B747's 6000.
		Airbus380.MAX_DISTANCE = 26000;
		Airbus380.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// First class
		AircraftInteriorObject Airbus380_FirstClass = new AircraftInteriorObject();
		// First Class caps requests at 4 here, one more than the B747 and Airbus321 first-class
		// cabins.
		Airbus380_FirstClass.label = "First Class";
		Airbus380_FirstClass.MAX_PASSANGER_REQUESTS = 4;
		// The same position and rotation as Airbus340 Business Class below.
		Airbus380_FirstClass.interior_camera_position = new Vector3(0.04453f, -5.639225f, 1.3844f);
		Airbus380_FirstClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		Airbus380_FirstClass.valid_req_points = new List<List<Vector2>>();
		// row7 is declared here and reused for every Airbus380 cabin, with a new list for each
		// zone.
		List<Vector2> row7 = new List<Vector2>();
		row7.Add(new Vector2(143, 396)); // Top left.
		row7.Add(new Vector2(265, 315));  // Bot right.
		Airbus380_FirstClass.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(184, 460)); // Top left.
		row7.Add(new Vector2(325, 375));  // Bot right.
		Airbus380_FirstClass.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(194, 541)); // Top left.
		row7.Add(new Vector2(350, 460));  // Bot right.
		Airbus380_FirstClass.valid_req_points.Add(row7);
		Airbus380_FirstClass.toilets = new List<ToiletObject>();
		// airbus_toilet is declared here and reused by Airbus340 Business Class and by the
		// Boeing767, Boeing787, Boeing777 and MD11 business cabins. Every use starts by assigning
		// a new object.
		ToiletObject airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(43, 417);
		Airbus380_FirstClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(81, 388);
		Airbus380_FirstClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(131, 522);
		Airbus380_FirstClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject Airbus380_Coach = new AircraftInteriorObject();
		// Coach, Business ClassA and Business ClassB all cap requests at 12, the highest in the
		// catalogue, and all three share one camera position and rotation.
		Airbus380_Coach.label = "Coach";
		Airbus380_Coach.MAX_PASSANGER_REQUESTS = 12;
		// This exact pair is also used by Airbus340 Coach.
		Airbus380_Coach.interior_camera_position = new Vector3(-0.0254f, -5.736f, 0.3518f);
		Airbus380_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		// Six zones. The first three reach down to x 32; the last three run out to x 907.
		Airbus380_Coach.valid_req_points = new List<List<Vector2>>();
		row7 = new List<Vector2>();
		row7.Add(new Vector2(128, 391)); // Top left.
		row7.Add(new Vector2(354, 282));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(32, 514)); // Top left.
		row7.Add(new Vector2(328, 370));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(97, 573)); // Top left.
		row7.Add(new Vector2(361, 442));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(392, 247)); // Top left.
		row7.Add(new Vector2(821, 41));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(419, 331)); // Top left.
		row7.Add(new Vector2(907, 89));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(455, 399)); // Top left.
		row7.Add(new Vector2(901, 183));  // Bot right.
		Airbus380_Coach.valid_req_points.Add(row7);
		Airbus380_Coach.toilets = new List<ToiletObject>();
		// airbus380coach_toilet is declared here and reused by almost every later cabin. The
		// pattern of new, set fields, then add keeps each stored toilet separate.
		ToiletObject airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(307, 237);
		Airbus380_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(334, 303);
		Airbus380_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(352, 340);
		Airbus380_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(376, 403);
		Airbus380_Coach.toilets.Add(airbus380coach_toilet);

		// Business Class A
		AircraftInteriorObject Airbus380_BusinessClassA = new AircraftInteriorObject();
		// The label has no space before the A, unlike the other aircraft's Business Class labels,
		// so matching on "Business Class" exactly will not find this cabin.
		Airbus380_BusinessClassA.label = "Business ClassA";
		Airbus380_BusinessClassA.MAX_PASSANGER_REQUESTS = 12;
		// Copied value for value from Coach.
		Airbus380_BusinessClassA.interior_camera_position = new Vector3(-0.0254f, -5.736f, 0.3518f);
		Airbus380_BusinessClassA.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		// Six zones, using the same near-then-far layout as Coach but with tighter first zones.
		Airbus380_BusinessClassA.valid_req_points = new List<List<Vector2>>();
		row7 = new List<Vector2>();
		row7.Add(new Vector2(114, 406)); // Top left.
		row7.Add(new Vector2(226, 336));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(143, 471)); // Top left.
		row7.Add(new Vector2(254, 398));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(174, 532)); // Top left.
		row7.Add(new Vector2(292, 457));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(425, 220)); // Top left.
		row7.Add(new Vector2(732, 41));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(461, 278)); // Top left.
		row7.Add(new Vector2(854, 43));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(503, 330)); // Top left.
		row7.Add(new Vector2(909, 82));  // Bot right.
		Airbus380_BusinessClassA.valid_req_points.Add(row7);
		// Four toilets, between x 238 and 433.
		Airbus380_BusinessClassA.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(238, 287);
		Airbus380_BusinessClassA.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(304, 404);
		Airbus380_BusinessClassA.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(354, 209);
		Airbus380_BusinessClassA.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(433, 339);
		Airbus380_BusinessClassA.toilets.Add(airbus380coach_toilet);

		// Business Class B
		AircraftInteriorObject Airbus380_BusinessClassB = new AircraftInteriorObject();
		// Follows Business ClassA in label form, cap and camera. Its zones and its single toilet
		// differ.
		Airbus380_BusinessClassB.label = "Business ClassB";
		Airbus380_BusinessClassB.MAX_PASSANGER_REQUESTS = 12;
		Airbus380_BusinessClassB.interior_camera_position = new Vector3(-0.0254f, -5.736f, 0.3518f);
		Airbus380_BusinessClassB.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		Airbus380_BusinessClassB.valid_req_points = new List<List<Vector2>>();
		// The first three zones here are the widest in this aircraft, starting as far left as x
		// 18.
		row7 = new List<Vector2>();
		row7.Add(new Vector2(21, 428)); // Top left.
		row7.Add(new Vector2(401, 236));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(18, 506)); // Top left.
		row7.Add(new Vector2(429, 299));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(23, 580)); // Top left.
		row7.Add(new Vector2(455, 364));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(509, 188)); // Top left.
		row7.Add(new Vector2(677, 103));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(537, 246)); // Top left.
		row7.Add(new Vector2(818, 117));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		row7 = new List<Vector2>();
		row7.Add(new Vector2(571, 309)); // Top left.
		row7.Add(new Vector2(749, 223));  // Bot right.
		Airbus380_BusinessClassB.valid_req_points.Add(row7);
		// A single toilet at (814, 149).
		Airbus380_BusinessClassB.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(814, 149);
		Airbus380_BusinessClassB.toilets.Add(airbus380coach_toilet);

		// Index order: 0 First Class, 1 Coach, 2 Business ClassA, 3 Business ClassB. Unlike B747,
		// Coach comes second.
		Airbus380.INTERIORS_LIST.Add(Airbus380_FirstClass);
		Airbus380.INTERIORS_LIST.Add(Airbus380_Coach);
		Airbus380.INTERIORS_LIST.Add(Airbus380_BusinessClassA);
		Airbus380.INTERIORS_LIST.Add(Airbus380_BusinessClassB);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Airbus A340 ////////////////////////////////////////////////////////////////////
		AircraftObject Airbus340 = new AircraftObject();
		// Three airline strings.
		Airbus340.AIRLINES = new string[]{"Scandinavian Airlines", "Finnair", "Turkish Airlines"};
		Airbus340.MANUFACTURER = "Airbus";
		Airbus340.MODEL = "340";
		// The camera pair and handling set are copied from Airbus380.
		Airbus340.CAMERA_DISTANCE = 7.02f;
		Airbus340.CAMERA_HEIGHT = 2.18f;
		Airbus340.MY_KEY = "Airbus340";
		Airbus340.ACCELERATION = 0.06f;
		Airbus340.MAX_SPEED = 75f;
		Airbus340.TORQUE_SPEED = 4f;
		Airbus340.GRAVITY_AT_SPEED = 30f;
		Airbus340.MAX_FLIGHT_ATTENDANTS = 4;
		// 6000, the same as B747.
		Airbus340.MAX_DISTANCE = 6000;
		Airbus340.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Business class
		AircraftInteriorObject Airbus340_BusinessClass = new AircraftInteriorObject();
		// Business Class caps requests at 4 and gets five zones and four toilets.
		Airbus340_BusinessClass.label = "Business Class";
		Airbus340_BusinessClass.MAX_PASSANGER_REQUESTS = 4;
		Airbus340_BusinessClass.interior_camera_position = new Vector3(0.04453f, -5.639225f, 1.3844f);
		Airbus340_BusinessClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		Airbus340_BusinessClass.valid_req_points = new List<List<Vector2>>();
		// row8 is declared here and used for both Airbus340 cabins.
		List<Vector2> row8 = new List<Vector2>();
		row8.Add(new Vector2(188, 396)); // Top left.
		row8.Add(new Vector2(370, 288));  // Bot right.
		Airbus340_BusinessClass.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(215, 450)); // Top left.
		row8.Add(new Vector2(400, 335));  // Bot right.
		Airbus340_BusinessClass.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(244, 515)); // Top left.
		row8.Add(new Vector2(436, 399));  // Bot right.
		Airbus340_BusinessClass.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(483, 220)); // Top left.
		row8.Add(new Vector2(566, 170));  // Bot right.
		Airbus340_BusinessClass.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(521, 274)); // Top left.
		row8.Add(new Vector2(603, 221));  // Bot right.
		Airbus340_BusinessClass.valid_req_points.Add(row8);
		// Four toilets, reusing airbus_toilet with a new object each time.
		Airbus340_BusinessClass.toilets = new List<ToiletObject>();
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(74, 412);
		Airbus340_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(128, 531);
		Airbus340_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(393, 225);
		Airbus340_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(464, 341);
		Airbus340_BusinessClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject Airbus340_Coach = new AircraftInteriorObject();
		// Coach caps requests at 8 and reuses the Airbus380 Coach camera pair. Its first zone,
		// (128, 391) to (354, 282), matches that cabin's first zone exactly.
		Airbus340_Coach.label = "Coach";
		Airbus340_Coach.MAX_PASSANGER_REQUESTS = 8;
		Airbus340_Coach.interior_camera_position = new Vector3(-0.0254f, -5.736f, 0.3518f);
		Airbus340_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		Airbus340_Coach.valid_req_points = new List<List<Vector2>>();
		row8 = new List<Vector2>();
		row8.Add(new Vector2(128, 391)); // Top left.
		row8.Add(new Vector2(354, 282));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(150, 460)); // Top left.
		row8.Add(new Vector2(384, 349));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(173, 537)); // Top left.
		row8.Add(new Vector2(417, 419));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(459, 230)); // Top left.
		row8.Add(new Vector2(800, 67));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(490, 296)); // Top left.
		row8.Add(new Vector2(867, 117));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		row8 = new List<Vector2>();
		row8.Add(new Vector2(524, 362)); // Top left.
		row8.Add(new Vector2(863, 199));  // Bot right.
		Airbus340_Coach.valid_req_points.Add(row8);
		// Four toilets. The last, (858, 15), sits far right of the others.
		Airbus340_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(388, 221);
		Airbus340_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(425, 292);
		Airbus340_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(453, 363);
		Airbus340_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(858, 15);
		Airbus340_Coach.toilets.Add(airbus380coach_toilet);

		// Business Class first, then Coach, the same order used by the Boeing767, Boeing787,
		// Boeing777 and MD11 blocks.
		Airbus340.INTERIORS_LIST.Add(Airbus340_BusinessClass);
		Airbus340.INTERIORS_LIST.Add(Airbus340_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Boeing 767 ////////////////////////////////////////////////////////////////////
		AircraftObject Boeing767 = new AircraftObject();
		// Only one airline string.
		Boeing767.AIRLINES = new string[]{"British Airways"};
		Boeing767.MANUFACTURER = "Boeing";
		Boeing767.MODEL = "767";
		Boeing767.CAMERA_DISTANCE = 7.02f;
		Boeing767.CAMERA_HEIGHT = 2.18f;
		Boeing767.MY_KEY = "Boeing767";
		Boeing767.ACCELERATION = 0.06f;
		Boeing767.MAX_SPEED = 75f;
		Boeing767.TORQUE_SPEED = 4f;
		Boeing767.GRAVITY_AT_SPEED = 30f;
		Boeing767.MAX_FLIGHT_ATTENDANTS = 4;
		// 6100, shared with Boeing787.
		Boeing767.MAX_DISTANCE = 6100;
		Boeing767.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Business class
		AircraftInteriorObject Boeing767_BusinessClass = new AircraftInteriorObject();
		// The business cabin. Its camera, zones and toilets are repeated value for value in
		// Boeing787, Boeing777 and MD11.
		Boeing767_BusinessClass.label = "Business Class";
		Boeing767_BusinessClass.MAX_PASSANGER_REQUESTS = 4;
		// The rotation matches Airbus380 First Class; the position is its own.
		Boeing767_BusinessClass.interior_camera_position = new Vector3(0.2543784f, -8.261225f, 2.763399f);
		Boeing767_BusinessClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		Boeing767_BusinessClass.valid_req_points = new List<List<Vector2>>();
		// row9 is declared here and reused by every remaining block. Each zone starts with a new
		// list, because the previous one is already stored in some cabin.
		List<Vector2> row9 = new List<Vector2>();
		row9.Add(new Vector2(262, 387)); // Top left.
		row9.Add(new Vector2(444, 276));  // Bot right.
		Boeing767_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(303, 465)); // Top left.
		row9.Add(new Vector2(488, 357));  // Bot right.
		Boeing767_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		// The last two zones are small, for example x 562 to 649 and y 164 to 210.
		row9.Add(new Vector2(562, 210)); // Top left.
		row9.Add(new Vector2(649, 164));  // Bot right.
		Boeing767_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(610, 277)); // Top left.
		row9.Add(new Vector2(694, 221));  // Bot right.
		Boeing767_BusinessClass.valid_req_points.Add(row9);
		// Four toilets, in no spatial order; a toilet's index in the list is simply the order it
		// was added.
		Boeing767_BusinessClass.toilets = new List<ToiletObject>();
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(535, 210);
		Boeing767_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(498, 180);
		Boeing767_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(203, 398);
		Boeing767_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(556, 242);
		Boeing767_BusinessClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject Boeing767_Coach = new AircraftInteriorObject();
		// Coach caps requests at 8.
		Boeing767_Coach.label = "Coach";
		Boeing767_Coach.MAX_PASSANGER_REQUESTS = 8;
		// These camera values are copied unchanged into the Boeing787, Boeing777 and MD11 coaches.
		Boeing767_Coach.interior_camera_position = new Vector3(0.18274f, -8.303f, 0.0018f);
		Boeing767_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		// Seven zones, the highest count in the catalogue; only the three copies of this cabin
		// match it.
		Boeing767_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(104, 419)); // Top left.
		row9.Add(new Vector2(410, 278));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		// A small zone, x 121 to 187 and y 450 to 482, between two wide ones.
		row9 = new List<Vector2>();
		row9.Add(new Vector2(121, 482)); // Top left.
		row9.Add(new Vector2(187, 450));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(140, 547)); // Top left.
		row9.Add(new Vector2(466, 386));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(239, 422)); // Top left.
		row9.Add(new Vector2(451, 322));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(500, 234)); // Top left.
		row9.Add(new Vector2(807, 88));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(515, 291)); // Top left.
		row9.Add(new Vector2(875, 115));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(557, 338)); // Top left.
		row9.Add(new Vector2(870, 184));  // Bot right.
		Boeing767_Coach.valid_req_points.Add(row9);
		// Four toilets. Three run down one line from (424, 223) to (484, 346); the fourth sits at
		// (814, 40).
		Boeing767_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(424, 223);
		Boeing767_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(463, 282);
		Boeing767_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(484, 346);
		Boeing767_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(814, 40);
		Boeing767_Coach.toilets.Add(airbus380coach_toilet);

		// Business Class at index 0 and Coach at index 1.
		Boeing767.INTERIORS_LIST.Add(Boeing767_BusinessClass);
		Boeing767.INTERIORS_LIST.Add(Boeing767_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Boeing 787 ////////////////////////////////////////////////////////////////////
		AircraftObject Boeing787 = new AircraftObject();
		// Seven airline strings.
		Boeing787.AIRLINES = new string[]{"Norwegian", "British Airways", "Qatar", "Air China", "Garuda Indonesia", "Qantas", "Thompson"};
		Boeing787.MANUFACTURER = "Boeing";
		Boeing787.MODEL = "787";
		Boeing787.CAMERA_DISTANCE = 7.02f;
		Boeing787.CAMERA_HEIGHT = 2.18f;
		Boeing787.MY_KEY = "Boeing787";
		Boeing787.ACCELERATION = 0.06f;
		Boeing787.MAX_SPEED = 75f;
		Boeing787.TORQUE_SPEED = 4f;
		Boeing787.GRAVITY_AT_SPEED = 30f;
		Boeing787.MAX_FLIGHT_ATTENDANTS = 4;
		// The same 6100 as Boeing767.
		Boeing787.MAX_DISTANCE = 6100;
		Boeing787.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Business class
		AircraftInteriorObject Boeing787_BusinessClass = new AircraftInteriorObject();
		// A duplicate of the Boeing767 business cabin built from new objects, so changing values
		// here affects Boeing787 alone.
		Boeing787_BusinessClass.label = "Business Class";
		Boeing787_BusinessClass.MAX_PASSANGER_REQUESTS = 4;
		Boeing787_BusinessClass.interior_camera_position = new Vector3(0.2543784f, -8.261225f, 2.763399f);
		Boeing787_BusinessClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		Boeing787_BusinessClass.valid_req_points = new List<List<Vector2>>();
		// row9 still references the last list stored in the Boeing767 coach. This new list is what
		// keeps that cabin's zone intact.
		row9 = new List<Vector2>();
		row9.Add(new Vector2(262, 387)); // Top left.
		row9.Add(new Vector2(444, 276));  // Bot right.
		Boeing787_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(303, 465)); // Top left.
		row9.Add(new Vector2(488, 357));  // Bot right.
		Boeing787_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(562, 210)); // Top left.
		row9.Add(new Vector2(649, 164));  // Bot right.
		Boeing787_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(610, 277)); // Top left.
		row9.Add(new Vector2(694, 221));  // Bot right.
		Boeing787_BusinessClass.valid_req_points.Add(row9);
		// The same four toilet points as Boeing767, but as separate objects.
		Boeing787_BusinessClass.toilets = new List<ToiletObject>();
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(535, 210);
		Boeing787_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(498, 180);
		Boeing787_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(203, 398);
		Boeing787_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(556, 242);
		Boeing787_BusinessClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject Boeing787_Coach = new AircraftInteriorObject();
		// Coach values again match Boeing767.
		Boeing787_Coach.label = "Coach";
		Boeing787_Coach.MAX_PASSANGER_REQUESTS = 8;
		Boeing787_Coach.interior_camera_position = new Vector3(0.18274f, -8.303f, 0.0018f);
		Boeing787_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		Boeing787_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(104, 419)); // Top left.
		row9.Add(new Vector2(410, 278));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(121, 482)); // Top left.
		row9.Add(new Vector2(187, 450));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(140, 547)); // Top left.
		row9.Add(new Vector2(466, 386));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(239, 422)); // Top left.
		row9.Add(new Vector2(451, 322));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(500, 234)); // Top left.
		row9.Add(new Vector2(807, 88));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(515, 291)); // Top left.
		row9.Add(new Vector2(875, 115));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(557, 338)); // Top left.
		row9.Add(new Vector2(870, 184));  // Bot right.
		Boeing787_Coach.valid_req_points.Add(row9);
		// The same four coach toilet points as Boeing767.
		Boeing787_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(424, 223);
		Boeing787_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(463, 282);
		Boeing787_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(484, 346);
		Boeing787_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(814, 40);
		Boeing787_Coach.toilets.Add(airbus380coach_toilet);

		// The same cabin order as Boeing767.
		Boeing787.INTERIORS_LIST.Add(Boeing787_BusinessClass);
		Boeing787.INTERIORS_LIST.Add(Boeing787_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Boeing 777 ////////////////////////////////////////////////////////////////////
		AircraftObject Boeing777 = new AircraftObject();
		// Fifteen airline strings over two source lines.
		Boeing777.AIRLINES = new string[]{"American Airlines", "Air France", "British Airways", "Emirates", "Qatar", "Air China", "Air Canada", 
			"Garuda Indonesia", "Singapore Airlines", "Alitalia", "Turkish Airlines", "Asiana", "Asiana Old", "United", "Aeroflot"};
		Boeing777.MANUFACTURER = "Boeing";
		Boeing777.MODEL = "777";
		Boeing777.CAMERA_DISTANCE = 7.02f;
		Boeing777.CAMERA_HEIGHT = 2.18f;
		Boeing777.MY_KEY = "Boeing777";
		Boeing777.ACCELERATION = 0.06f;
		Boeing777.MAX_SPEED = 75f;
		Boeing777.TORQUE_SPEED = 4f;
		Boeing777.GRAVITY_AT_SPEED = 30f;
		Boeing777.MAX_FLIGHT_ATTENDANTS = 4;
		// 9100, second only to Airbus380's 26000.
		Boeing777.MAX_DISTANCE = 9100;
		Boeing777.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Business class
		AircraftInteriorObject Boeing777_BusinessClass = new AircraftInteriorObject();
		// A third copy of the Boeing767 business cabin, built from new objects.
		Boeing777_BusinessClass.label = "Business Class";
		Boeing777_BusinessClass.MAX_PASSANGER_REQUESTS = 4;
		Boeing777_BusinessClass.interior_camera_position = new Vector3(0.2543784f, -8.261225f, 2.763399f);
		Boeing777_BusinessClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		Boeing777_BusinessClass.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(262, 387)); // Top left.
		row9.Add(new Vector2(444, 276));  // Bot right.
		Boeing777_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(303, 465)); // Top left.
		row9.Add(new Vector2(488, 357));  // Bot right.
		Boeing777_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(562, 210)); // Top left.
		row9.Add(new Vector2(649, 164));  // Bot right.
		Boeing777_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(610, 277)); // Top left.
		row9.Add(new Vector2(694, 221));  // Bot right.
		Boeing777_BusinessClass.valid_req_points.Add(row9);
		// Four toilets copied from the Boeing767 business cabin.
		Boeing777_BusinessClass.toilets = new List<ToiletObject>();
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(535, 210);
		Boeing777_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(498, 180);
		Boeing777_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(203, 398);
		Boeing777_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(556, 242);
		Boeing777_BusinessClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject Boeing777_Coach = new AircraftInteriorObject();
		// A third copy of the Boeing767 coach.
		Boeing777_Coach.label = "Coach";
		Boeing777_Coach.MAX_PASSANGER_REQUESTS = 8;
		Boeing777_Coach.interior_camera_position = new Vector3(0.18274f, -8.303f, 0.0018f);
		Boeing777_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		Boeing777_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(104, 419)); // Top left.
		row9.Add(new Vector2(410, 278));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(121, 482)); // Top left.
		row9.Add(new Vector2(187, 450));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(140, 547)); // Top left.
		row9.Add(new Vector2(466, 386));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(239, 422)); // Top left.
		row9.Add(new Vector2(451, 322));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(500, 234)); // Top left.
		row9.Add(new Vector2(807, 88));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(515, 291)); // Top left.
		row9.Add(new Vector2(875, 115));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(557, 338)); // Top left.
		row9.Add(new Vector2(870, 184));  // Bot right.
		Boeing777_Coach.valid_req_points.Add(row9);
		// Four toilets with the same points as the other copies.
		Boeing777_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(424, 223);
		Boeing777_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(463, 282);
		Boeing777_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(484, 346);
		Boeing777_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(814, 40);
		Boeing777_Coach.toilets.Add(airbus380coach_toilet);

		// Business Class at index 0 and Coach at index 1.
		Boeing777.INTERIORS_LIST.Add(Boeing777_BusinessClass);
		Boeing777.INTERIORS_LIST.Add(Boeing777_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// Airbus A321 ////////////////////////////////////////////////////////////////////
		AircraftObject Airbus321 = new AircraftObject();
		// Ten airline strings.
		Airbus321.AIRLINES = new string[]{"British Airways", "Air France", "Easy Jet", "KLM", "Finnair", "Air China", "Turkish Airlines", "Air Asia", "Asiana", "Asiana Old"};
		Airbus321.MANUFACTURER = "Airbus";
		Airbus321.MODEL = "321";
		// 5.07 and 1.54, between the B737 pair and the wide-body pair.
		Airbus321.CAMERA_DISTANCE = 5.07f;
		Airbus321.CAMERA_HEIGHT = 1.54f;
		Airbus321.MY_KEY = "Airbus321";
		Airbus321.ACCELERATION = 0.07f;
		Airbus321.MAX_SPEED = 60f;
		Airbus321.TORQUE_SPEED = 5f;
		Airbus321.GRAVITY_AT_SPEED = 25f;
		Airbus321.MAX_FLIGHT_ATTENDANTS = 3;
		// 2500, just above B737 and MD at 2000.
		Airbus321.MAX_DISTANCE = 2500;
		Airbus321.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// First Class
		AircraftInteriorObject Airbus321_FirstClass = new AircraftInteriorObject();
		// First Class caps requests at 3 and gets two small zones and one toilet.
		Airbus321_FirstClass.label = "First Class";
		Airbus321_FirstClass.MAX_PASSANGER_REQUESTS = 3;
		// x is 0 here. The two Airbus321 cabins differ in z, 1.7 against 0.37, and in rotation y,
		// 98.403 against 98.463.
		Airbus321_FirstClass.interior_camera_position = new Vector3(0, -5.675f, 1.7f);
		Airbus321_FirstClass.interior_camera_rotation = new Vector3(70.25907f, 98.403f, 338.4835f);
		Airbus321_FirstClass.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(308, 353)); // Top left.
		row9.Add(new Vector2(370, 319));  // Bot right.
		Airbus321_FirstClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(346, 417)); // Top left.
		row9.Add(new Vector2(404, 376));  // Bot right.
		Airbus321_FirstClass.valid_req_points.Add(row9);
		Airbus321_FirstClass.toilets = new List<ToiletObject>();
		// RE_toilet is used only for this one toilet.
		ToiletObject RE_toilet = new ToiletObject();
		RE_toilet.dirty_percent = 0;
		RE_toilet.position = new Vector2(235, 435);
		Airbus321_FirstClass.toilets.Add(RE_toilet);

		// Coach
		AircraftInteriorObject Airbus321_Coach = new AircraftInteriorObject();
		// Coach caps requests at 6.
		Airbus321_Coach.label = "Coach";
		Airbus321_Coach.MAX_PASSANGER_REQUESTS = 6;
		// This position and rotation are reused unchanged by the SAAB, FOKKER28, FOKKER50 and
		// ATR72 coaches.
		Airbus321_Coach.interior_camera_position = new Vector3(0, -5.675f, 0.37f);
		Airbus321_Coach.interior_camera_rotation = new Vector3(70.25917f, 98.463f, 338.4835f);
		// Six zones in two sets of three. Small zones near x 78 to 177 sit between wider ones
		// further right.
		Airbus321_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(78, 496)); // Top left.
		row9.Add(new Vector2(149, 452));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(215, 408)); // Top left.
		row9.Add(new Vector2(451, 266));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(551, 208)); // Top left.
		row9.Add(new Vector2(799, 59));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(101, 557)); // Top left.
		row9.Add(new Vector2(177, 511));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(241, 471)); // Top left.
		row9.Add(new Vector2(487, 322));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(590, 260)); // Top left.
		row9.Add(new Vector2(861, 91));  // Bot right.
		Airbus321_Coach.valid_req_points.Add(row9);
		// Three toilets. The last, (809, 8), is close to the lower edge of the zones.
		Airbus321_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(468, 219);
		Airbus321_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(506, 273);
		Airbus321_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(809, 8);
		Airbus321_Coach.toilets.Add(airbus380coach_toilet);

		// First Class at index 0 and Coach at index 1.
		Airbus321.INTERIORS_LIST.Add(Airbus321_FirstClass);
		Airbus321.INTERIORS_LIST.Add(Airbus321_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////


		///////////////////////////////////////////////////////////////////////////////////////////
		// SAAB 340B /////////////////////////////////////////////////////////////////////
		AircraftObject SAAB = new AircraftObject();
		// Four airline strings.
		SAAB.AIRLINES = new string[]{"British Airways", "North West", "Scandinavian Airlines", "Scandinavian Airlines Old"};
		SAAB.MANUFACTURER = "Saab";
		SAAB.MODEL = "340";
		// 2.42 and 0.99, the smallest CAMERA_DISTANCE in the catalogue.
		SAAB.CAMERA_DISTANCE = 2.42f;
		SAAB.CAMERA_HEIGHT = 0.99f;
		SAAB.MY_KEY = "Saab340";
		SAAB.ACCELERATION = 0.05f;
		SAAB.MAX_SPEED = 60f;
		SAAB.TORQUE_SPEED = 5f;
		SAAB.GRAVITY_AT_SPEED = 25f;
		SAAB.MAX_FLIGHT_ATTENDANTS = 3;
		// 600, the smallest MAX_DISTANCE.
		SAAB.MAX_DISTANCE = 600;
		SAAB.INTERIORS_LIST = new List<AircraftInteriorObject>();
		// propeller_plane is set true only on SAAB, FOKKER50 and ATR72. Every other aircraft
		// leaves it at whatever AircraftObject gives by default.
		SAAB.propeller_plane = true;

		// Coach
		AircraftInteriorObject SAAB_Coach = new AircraftInteriorObject();
		// One coach cabin, capped at 6.
		SAAB_Coach.label = "Coach";
		SAAB_Coach.MAX_PASSANGER_REQUESTS = 6;
		SAAB_Coach.interior_camera_position = new Vector3(0, -5.675f, 0.37f);
		SAAB_Coach.interior_camera_rotation = new Vector3(70.25917f, 98.463f, 338.4835f);
		SAAB_Coach.valid_req_points = new List<List<Vector2>>();
		// Two wide zones, x 143 to 623 and x 181 to 665.
		row9 = new List<Vector2>();
		row9.Add(new Vector2(143, 465)); // Top left.
		row9.Add(new Vector2(623, 173));  // Bot right.
		SAAB_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(181, 534)); // Top left.
		row9.Add(new Vector2(665, 231));  // Bot right.
		SAAB_Coach.valid_req_points.Add(row9);
		// One toilet at (70, 475), left of both zones.
		SAAB_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(70, 475);
		SAAB_Coach.toilets.Add(airbus380coach_toilet);

		// SAAB ends with one cabin, at index 0.
		SAAB.INTERIORS_LIST.Add(SAAB_Coach);
		//////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////

		// FOKKER F28 ////////////////////////////////////////////////////////////////////
		AircraftObject FOKKER28 = new AircraftObject();
		// Three airline strings; the same three as FOKKER50.
		FOKKER28.AIRLINES = new string[]{"Scandinavian Airlines", "Scandinavian Airlines Old", "KLM"};
		FOKKER28.MANUFACTURER = "Fokker";
		FOKKER28.MODEL = "28";
		// 3.17 and 1.19, between the propeller aircraft and MD.
		FOKKER28.CAMERA_DISTANCE = 3.17f;
		FOKKER28.CAMERA_HEIGHT = 1.19f;
		FOKKER28.MY_KEY = "Fokker28";
		FOKKER28.ACCELERATION = 0.07f;
		FOKKER28.MAX_SPEED = 60f;
		FOKKER28.TORQUE_SPEED = 5f;
		FOKKER28.GRAVITY_AT_SPEED = 25f;
		FOKKER28.MAX_FLIGHT_ATTENDANTS = 3;
		// 1000.
		FOKKER28.MAX_DISTANCE = 1000;
		FOKKER28.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Coach
		AircraftInteriorObject FOKKER28_Coach = new AircraftInteriorObject();
		// One coach cabin, capped at 6, with the Airbus321 coach camera.
		FOKKER28_Coach.label = "Coach";
		FOKKER28_Coach.MAX_PASSANGER_REQUESTS = 6;
		FOKKER28_Coach.interior_camera_position = new Vector3(0, -5.675f, 0.37f);
		FOKKER28_Coach.interior_camera_rotation = new Vector3(70.25917f, 98.463f, 338.4835f);
		FOKKER28_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		// Two zones spanning x 162 to 833.
		row9.Add(new Vector2(162, 450)); // Top left.
		row9.Add(new Vector2(775, 85));  // Bot right.
		FOKKER28_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(198, 538)); // Top left.
		row9.Add(new Vector2(833, 152));  // Bot right.
		FOKKER28_Coach.valid_req_points.Add(row9);
		// One toilet at (797, 30).
		FOKKER28_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(797, 30);
		FOKKER28_Coach.toilets.Add(airbus380coach_toilet);

		// FOKKER28 ends with one cabin, at index 0.
		FOKKER28.INTERIORS_LIST.Add(FOKKER28_Coach);
		//////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////

		// FOKKER F50 ////////////////////////////////////////////////////////////////////
		AircraftObject FOKKER50 = new AircraftObject();
		FOKKER50.AIRLINES = new string[]{"Scandinavian Airlines", "Scandinavian Airlines Old", "KLM"};
		FOKKER50.MANUFACTURER = "Fokker";
		FOKKER50.MODEL = "50";
		// 2.44 and 0.93, just above SAAB's distance.
		FOKKER50.CAMERA_DISTANCE = 2.44f;
		FOKKER50.CAMERA_HEIGHT = 0.93f;
		FOKKER50.MY_KEY = "Fokker50";
		FOKKER50.ACCELERATION = 0.06f;
		FOKKER50.MAX_SPEED = 60f;
		FOKKER50.TORQUE_SPEED = 5f;
		FOKKER50.GRAVITY_AT_SPEED = 25f;
		FOKKER50.MAX_FLIGHT_ATTENDANTS = 4;
		// 800, the same as ATR72.
		FOKKER50.MAX_DISTANCE = 800;
		FOKKER50.INTERIORS_LIST = new List<AircraftInteriorObject>();
		// Marked as a propeller aircraft, like SAAB and ATR72.
		FOKKER50.propeller_plane = true;

		// Coach
		AircraftInteriorObject FOKKER50_Coach = new AircraftInteriorObject();
		// One coach cabin, capped at 6.
		FOKKER50_Coach.label = "Coach";
		FOKKER50_Coach.MAX_PASSANGER_REQUESTS = 6;
		FOKKER50_Coach.interior_camera_position = new Vector3(0, -5.675f, 0.37f);
		FOKKER50_Coach.interior_camera_rotation = new Vector3(70.25917f, 98.463f, 338.4835f);
		FOKKER50_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		// Two zones, x 150 to 708 and x 189 to 760.
		row9.Add(new Vector2(150, 414)); // Top left.
		row9.Add(new Vector2(708, 76));  // Bot right.
		FOKKER50_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(189, 495)); // Top left.
		row9.Add(new Vector2(760, 142));  // Bot right.
		FOKKER50_Coach.valid_req_points.Add(row9);
		// One toilet at (744, 27).
		FOKKER50_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(744, 27);
		FOKKER50_Coach.toilets.Add(airbus380coach_toilet);

		// FOKKER50 ends with one cabin, at index 0.
		FOKKER50.INTERIORS_LIST.Add(FOKKER50_Coach);
		//////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////

		// ATR 72 ////////////////////////////////////////////////////////////////////
		AircraftObject ATR72 = new AircraftObject();
		// Four airline strings.
		ATR72.AIRLINES = new string[]{"Scandinavian Airlines", "Scandinavian Airlines Old", "British Airways", "Garuda Indonesia"};
		ATR72.MANUFACTURER = "ATR";
		ATR72.MODEL = "72";
		// 2.6 and 0.83; 0.83 is the lowest CAMERA_HEIGHT in the catalogue.
		ATR72.CAMERA_DISTANCE = 2.6f;
		ATR72.CAMERA_HEIGHT = 0.83f;
		ATR72.MY_KEY = "ATR72";
		ATR72.ACCELERATION = 0.06f;
		ATR72.MAX_SPEED = 60f;
		ATR72.TORQUE_SPEED = 5f;
		ATR72.GRAVITY_AT_SPEED = 25f;
		ATR72.MAX_FLIGHT_ATTENDANTS = 4;
		ATR72.MAX_DISTANCE = 800;
		ATR72.INTERIORS_LIST = new List<AircraftInteriorObject>();
		// Marked as a propeller aircraft.
		ATR72.propeller_plane = true;

		// Coach
		AircraftInteriorObject ATR72_Coach = new AircraftInteriorObject();
		// The ATR72 coach repeats the FOKKER50 coach exactly: same cap, camera, both zones and the
		// single toilet, built as separate objects.
		ATR72_Coach.label = "Coach";
		ATR72_Coach.MAX_PASSANGER_REQUESTS = 6;
		ATR72_Coach.interior_camera_position = new Vector3(0, -5.675f, 0.37f);
		ATR72_Coach.interior_camera_rotation = new Vector3(70.25917f, 98.463f, 338.4835f);
		ATR72_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(150, 414)); // Top left.
		row9.Add(new Vector2(708, 76));  // Bot right.
		ATR72_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(189, 495)); // Top left.
		row9.Add(new Vector2(760, 142));  // Bot right.
		ATR72_Coach.valid_req_points.Add(row9);
		ATR72_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(744, 27);
		ATR72_Coach.toilets.Add(airbus380coach_toilet);

		// ATR72 ends with one cabin, at index 0.
		ATR72.INTERIORS_LIST.Add(ATR72_Coach);
		//////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////

		// Generate the interior for this aircraft!
		// MD-11 ////////////////////////////////////////////////////////////////////
		AircraftObject MD11 = new AircraftObject();
		// Three airline strings.
		MD11.AIRLINES = new string[]{"Finnair", "KLM", "American Airlines"};
		// Repeats the MD block's MANUFACTURER string, so two aircraft share that one manufacturer
		// entry.
		MD11.MANUFACTURER = "MD";
		MD11.MODEL = "11";
		// 5.8 and 1.71, a camera pair of its own, while the handling values match the wide-body
		// set.
		MD11.CAMERA_DISTANCE = 5.8f;
		MD11.CAMERA_HEIGHT = 1.71f;
		MD11.MY_KEY = "MD11";
		MD11.ACCELERATION = 0.06f;
		MD11.MAX_SPEED = 75f;
		MD11.TORQUE_SPEED = 4f;
		MD11.GRAVITY_AT_SPEED = 30f;
		MD11.MAX_FLIGHT_ATTENDANTS = 4;
		// 5000.
		MD11.MAX_DISTANCE = 5000;
		MD11.INTERIORS_LIST = new List<AircraftInteriorObject>();

		// Business class
		AircraftInteriorObject MD11_BusinessClass = new AircraftInteriorObject();
		// The business cabin and the coach below are value-for-value copies of the Boeing767
		// cabins.
		MD11_BusinessClass.label = "Business Class";
		MD11_BusinessClass.MAX_PASSANGER_REQUESTS = 4;
		MD11_BusinessClass.interior_camera_position = new Vector3(0.2543784f, -8.261225f, 2.763399f);
		MD11_BusinessClass.interior_camera_rotation = new Vector3(70.25907f, 100.153f, 338.4835f);
		MD11_BusinessClass.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(262, 387)); // Top left.
		row9.Add(new Vector2(444, 276));  // Bot right.
		MD11_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(303, 465)); // Top left.
		row9.Add(new Vector2(488, 357));  // Bot right.
		MD11_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(562, 210)); // Top left.
		row9.Add(new Vector2(649, 164));  // Bot right.
		MD11_BusinessClass.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(610, 277)); // Top left.
		row9.Add(new Vector2(694, 221));  // Bot right.
		MD11_BusinessClass.valid_req_points.Add(row9);
		MD11_BusinessClass.toilets = new List<ToiletObject>();
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(535, 210);
		MD11_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(498, 180);
		MD11_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(203, 398);
		MD11_BusinessClass.toilets.Add(airbus_toilet);
		airbus_toilet = new ToiletObject();
		airbus_toilet.dirty_percent = 0;
		airbus_toilet.position = new Vector2(556, 242);
		MD11_BusinessClass.toilets.Add(airbus_toilet);

		// Coach
		AircraftInteriorObject MD11_Coach = new AircraftInteriorObject();
		// The coach copy again, capped at 8.
		MD11_Coach.label = "Coach";
		MD11_Coach.MAX_PASSANGER_REQUESTS = 8;
		MD11_Coach.interior_camera_position = new Vector3(0.18274f, -8.303f, 0.0018f);
		MD11_Coach.interior_camera_rotation = new Vector3(70.25917f, 94.66911f, 338.4835f);
		MD11_Coach.valid_req_points = new List<List<Vector2>>();
		row9 = new List<Vector2>();
		row9.Add(new Vector2(104, 419)); // Top left.
		row9.Add(new Vector2(410, 278));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(121, 482)); // Top left.
		row9.Add(new Vector2(187, 450));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(140, 547)); // Top left.
		row9.Add(new Vector2(466, 386));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(239, 422)); // Top left.
		row9.Add(new Vector2(451, 322));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(500, 234)); // Top left.
		row9.Add(new Vector2(807, 88));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(515, 291)); // Top left.
		row9.Add(new Vector2(875, 115));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		row9 = new List<Vector2>();
		row9.Add(new Vector2(557, 338)); // Top left.
		row9.Add(new Vector2(870, 184));  // Bot right.
		MD11_Coach.valid_req_points.Add(row9);
		MD11_Coach.toilets = new List<ToiletObject>();
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(424, 223);
		MD11_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(463, 282);
		MD11_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(484, 346);
		MD11_Coach.toilets.Add(airbus380coach_toilet);
		airbus380coach_toilet = new ToiletObject();
		airbus380coach_toilet.dirty_percent = 0;
		airbus380coach_toilet.position = new Vector2(814, 40);
		MD11_Coach.toilets.Add(airbus380coach_toilet);

		// Business Class at index 0 and Coach at index 1.
		MD11.INTERIORS_LIST.Add(MD11_BusinessClass);
		MD11.INTERIORS_LIST.Add(MD11_Coach);
		////////////////////////////////////////////////////////////////////////////////////////////



		// -------------------------------------------
		// Here we change the career mod prices
		concorde.career_price = 85000L;
		// Career prices are long literals (the L suffix), assigned only after every aircraft is
		// built. Each must be set before its price string below is made from it.
		B747.career_price = 300000L;
		B737.career_price = 90000L;
		Airbus380.career_price = 290000L;
		Airbus340.career_price = 180000L;
		// MD costs the same 85000 as concorde.
		MD.career_price = 85000L;
		Boeing767.career_price = 200000L;
		Airbus321.career_price = 60000L;
		Boeing787.career_price = 220000L;
		Boeing777.career_price = 250000L;
		MD11.career_price = 160000L;

		// The three propeller aircraft and FOKKER28 are the cheapest, 18000 to 39000. The next is
		// Airbus321 at 60000, and the highest is B747 at 300000.
		SAAB.career_price = 18000L;
		FOKKER50.career_price = 25000L;
		ATR72.career_price = 39000L;
		FOKKER28.career_price = 32500L;

		// Do the ammount string thingy
		concorde.career_price_str = concorde.career_price.ToString("#,##0");
		// The format "#,##0" groups thousands and prints at least one digit with no decimals. For
		// example, 300000 becomes 300,000 and 32500 becomes 32,500 under a culture that groups
		// with commas. ToString with only a format uses the current culture, so the separator
		// follows it.
		B747.career_price_str = B747.career_price.ToString("#,##0");
		B737.career_price_str = B737.career_price.ToString("#,##0");
		Airbus380.career_price_str = Airbus380.career_price.ToString("#,##0");
		Airbus340.career_price_str = Airbus340.career_price.ToString("#,##0");
		Boeing767.career_price_str = Boeing767.career_price.ToString("#,##0");
		Boeing787.career_price_str = Boeing787.career_price.ToString("#,##0");
		Boeing777.career_price_str = Boeing777.career_price.ToString("#,##0");
		Airbus321.career_price_str = Airbus321.career_price.ToString("#,##0");
		// The string is a snapshot taken now. If career_price changes later, career_price_str
		// keeps the old text until it is rebuilt.
		MD.career_price_str = MD.career_price.ToString("#,##0");
		MD11.career_price_str = MD11.career_price.ToString("#,##0");
		SAAB.career_price_str = SAAB.career_price.ToString("#,##0");
		FOKKER50.career_price_str = FOKKER50.career_price.ToString("#,##0");
		ATR72.career_price_str = ATR72.career_price.ToString("#,##0");
		// Every one of the fifteen priced aircraft gets a string.
		FOKKER28.career_price_str = FOKKER28.career_price.ToString("#,##0");

		// Seats on planes ////////////////////////////
		concorde.seats = 180;
		// Seat counts are plain integers set per aircraft.
		B747.seats = 600;
		// Airbus380's 800 is the largest; SAAB's 36 is the smallest.
		Airbus380.seats = 800;
		Airbus340.seats = 360;
		Boeing767.seats = 200;
		Boeing787.seats = 250;
		Boeing777.seats = 500;
		Airbus321.seats = 120;
		MD.seats = 170;
		MD11.seats = 320;
		SAAB.seats = 36;
		FOKKER50.seats = 50;
		ATR72.seats = 78;
		FOKKER28.seats = 65;
		// B737 is set last, but nothing here depends on the order of these assignments.
		B737.seats = 180;
		///////////////////////////////////////////////

		aircrafts_library[B737.MY_KEY] = B737;
		// Aircraft are stored only now, when they are complete. The indexer adds a missing key or
		// overwrites an existing one, so a duplicate MY_KEY would silently drop the earlier
		// aircraft, where Add would throw instead.
		aircrafts_library[B747.MY_KEY] = B747;
		aircrafts_library[Boeing777.MY_KEY] = Boeing777;
		aircrafts_library[Boeing787.MY_KEY] = Boeing787;
		aircrafts_library[Boeing767.MY_KEY] = Boeing767;
		aircrafts_library[Airbus321.MY_KEY] = Airbus321;
		aircrafts_library[Airbus340.MY_KEY] = Airbus340;
		aircrafts_library[Airbus380.MY_KEY] = Airbus380;
		aircrafts_library[MD.MY_KEY] = MD;
		aircrafts_library[MD11.MY_KEY] = MD11;
		aircrafts_library[SAAB.MY_KEY] = SAAB;
		aircrafts_library[FOKKER28.MY_KEY] = FOKKER28;
		aircrafts_library[FOKKER50.MY_KEY] = FOKKER50;
		aircrafts_library[ATR72.MY_KEY] = ATR72;
		// Fifteen entries; all fifteen MY_KEY values set above are distinct.
		aircrafts_library[concorde.MY_KEY] = concorde;
	}

	/// <summary>
	/// Resets cabin state in place for every stored aircraft: toilets to 0, requests to a new empty
	/// dictionary, and mood to 100. It must run after Start, because foreach over a null
	/// aircrafts_library throws NullReferenceException. It only changes fields of stored objects
	/// and never adds or removes entries, so writing during enumeration is allowed. Dictionary does
	/// not promise an enumeration order, and none is needed here.
	/// </summary>
	public void old_reset() {
		// Each entry's Value is the same AircraftObject that Start stored, so anyone holding these
		// objects sees the resets below.
		foreach( KeyValuePair<string,AircraftObject> entry in aircrafts_library ) { // resets the state of the library
			// The loops read INTERIORS_LIST and then toilets directly, so an interior with a null
			// toilets list would throw. Every interior that Start builds has one.
			foreach( AircraftInteriorObject inte in entry.Value.INTERIORS_LIST ) {
				foreach( ToiletObject toi in inte.toilets ) {
					// This write through toi compiles only because ToiletObject is a class; the
					// same assignment on a struct would be rejected.
					toi.dirty_percent = 0;
				} // done with the toilets
				// A new empty dictionary replaces the old one rather than clearing it, so code
				// still holding the previous dictionary keeps its old requests while the cabin
				// starts empty. Start never sets passanger_requests, so before the first reset it
				// holds whatever AircraftInteriorObject gives.
				inte.passanger_requests = new Dictionary<string,PassangerRequest>() { };
				// Start never sets mood_percent either, so before the first reset it holds
				// AircraftInteriorObject's default. After a reset it is 100.
				inte.mood_percent = 100;
			} // done with the interiors
		} // done will the library

	}

	// Update is called once per frame
	void Update () {
	
	}
}
