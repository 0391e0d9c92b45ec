// Map maths of the world: latitude and longitude to world pixels and back (Web Mercator, 256
// pixels a tile, the y of a world pixel counted from the south), and great-circle distances.
using UnityEngine;
using System;

public class world_utils : MonoBehaviour {

	private const double EARTH_RADIUS_KM = 6371.0;

	// world pixels across the whole world at this zoom: 65536 at zoom 8
	private static double world_size(int zoom)
	{
		return 256.0 * Math.Pow(2, zoom);
	}

	// {x, y} world pixel of a latitude / longitude, y from the south
	public int[] ll2px(float lat, float lon, int zoom)
	{
		double size = world_size(zoom);
		double sin_lat = Math.Sin(lat * Math.PI / 180.0);
		double x = (lon + 180.0) / 360.0 * size;
		double y_from_north = (0.5 - Math.Log((1 + sin_lat) / (1 - sin_lat)) / (4 * Math.PI)) * size;
		return new int[] { (int)Math.Floor(x), (int)Math.Floor(size - y_from_north) };
	}

	// {lat, lon} of a world pixel, y from the south
	public float[] px2ll(float x, float y, int zoom)
	{
		double size = world_size(zoom);
		double lon = x / size * 360.0 - 180.0;
		double n = Math.PI - 2 * Math.PI * (size - y) / size;
		double lat = Math.Atan(Math.Sinh(n)) * 180.0 / Math.PI;
		return new float[] { (float)lat, (float)lon };
	}

	// great-circle distance in km (haversine)
	public float measure(float lat1, float lon1, float lat2, float lon2)
	{
		double d_lat = (lat2 - lat1) * Math.PI / 180.0;
		double d_lon = (lon2 - lon1) * Math.PI / 180.0;
		double a = Math.Sin(d_lat / 2) * Math.Sin(d_lat / 2)
			+ Math.Cos(lat1 * Math.PI / 180.0) * Math.Cos(lat2 * Math.PI / 180.0) * Math.Sin(d_lon / 2) * Math.Sin(d_lon / 2);
		return (float)(EARTH_RADIUS_KM * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
	}
}
