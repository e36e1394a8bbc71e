using UnityEngine;

/// <summary>
/// A projectile starts on its own layer and switches to another after a delay, e.g. 0.3 s.
/// </summary>
public class MissileLayerChanger : MonoBehaviour
{
    /*
    The layer that the missile changes to after changeAfterTime
    */
    public LayerMask changeToLayer;

    /*
    By default the layer is changed on the object this script is attached too, though if something 
    else should be changed assign that object here.
    */
    public GameObject layerChangeObject;

    // Time that the missile changes layer.
	public float changeAfterTime = 0.3f;

    // The default layer
	private int defaultLayer;

    // The change to layer index
	private int changeToLayerIndex;
	
    // Called on game start up
	void Awake()
	{
        // Grab the layer index number
		changeToLayerIndex = LayerMaskUtility.MaskToIndcies(changeToLayer)[0];

        // Check to see if a specific object has been assigned.
        if (layerChangeObject == null)
        {
            layerChangeObject = gameObject;
        }

        // Grab the default layer
		defaultLayer = layerChangeObject.layer;
	}
	
    // Called each time it is enabled, so a pooled missile changes layer again when reused
	void OnEnable()
	{
        // Invoke the layer change
		Invoke("ChangeLayer", changeAfterTime);
		layerChangeObject.layer = defaultLayer;
	}
	
	// Change the layer
	void ChangeLayer()
	{
		layerChangeObject.layer = changeToLayerIndex;
	}
	
    // Restore the default layer when disabled
	void OnDisable()
	{
        if (layerChangeObject != null)
        {
		    // Restored on disable so the pooled or reused object starts again on its original
		    // layer.
		    layerChangeObject.layer = defaultLayer;
        }
	}
	
}
