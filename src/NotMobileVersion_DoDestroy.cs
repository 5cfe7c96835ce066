using UnityEngine;

public class NotMobileVersion_DoDestroy : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Only desktop builds remove this object; every other device type keeps it.
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			Destroy(this.gameObject);
		}
	}

}
