/*
 * Gives static access to one scene instance's five parallax drivers. StartAllLayers and
 * StopAllLayers call them in the fixed order mountain, forest, hill, cloud, mesh.
 */
using UnityEngine;

public class ParalaxManager : MonoBehaviour 
{
	private static ParalaxManager instance;
	
	/// <summary>
	/// Reads the instance set in Awake, so using it before that Awake runs dereferences null.
	/// </summary>
	public static ParalaxBase MountainLayer
	{
		get
		{
			return instance.mountainLayer;
		}
	}
	
	public static ParalaxBase ForestLayer
	{
		get
		{
			return instance.forestLayer;
		}
	}
	public static ParalaxBase HillLayer
	{
		get
		{
			return instance.hillLayer;
		}
	}
	public static ParalaxBase CloudLayer
	{
		get
		{
			return instance.cloudLayer;
		}
	}
	public static ParalaxBase MeshLayer
	{
		get
		{
			return instance.meshLayer;
		}
	}
	
	public ParalaxBase	mountainLayer;
	public ParalaxBase	forestLayer;
	public ParalaxBase	hillLayer;
	public ParalaxBase	cloudLayer;
	public ParalaxBase	meshLayer;
	
	private void Awake()
	{
		instance = this;
		
	}
	
	/// <summary>
	/// Every layer field must be assigned, since each one is called without a null check.
	/// </summary>
	public static void StartAllLayers()
	{
		MountainLayer.StartLayer();
		ForestLayer.StartLayer();
		HillLayer.StartLayer();
		CloudLayer.StartLayer();
		MeshLayer.StartLayer();
	}
	
	public static void StopAllLayers()
	{
		MountainLayer.StopLayer();
		ForestLayer.StopLayer();
		HillLayer.StopLayer();
		CloudLayer.StopLayer();
		MeshLayer.StopLayer();
	}
}
