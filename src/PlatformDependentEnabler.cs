using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using I2.Loc;

public class PlatformDependentEnabler : MonoBehaviour {

	[HideWhenTrue("disableForSpecificPlatforms")]
	public bool enableForSpecificPlatforms = false;
	[HideWhenTrue("enableForSpecificPlatforms")]
	public bool disableForSpecificPlatforms = false;
	public RuntimePlatform[] platforms;
	public bool alwaysEnableInEditor = true;

	void Awake () {
		if(Application.isEditor && alwaysEnableInEditor)
			return;
		if(enableForSpecificPlatforms) {
			foreach(var p in platforms) {
				if(p == Application.platform) {
					return;
				}
			}
			gameObject.SetActive(false);
			return;
		}
		if(disableForSpecificPlatforms) {
			foreach(var p in platforms) {
				if(p == Application.platform) {
					gameObject.SetActive(false);
					return;
				}
			}
		}
	}
}
