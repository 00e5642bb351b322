using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class DebugTmp : GameKit
{
	readonly ITestOutputHelper o; public DebugTmp(ITestOutputHelper o) { this.o = o; }
	[Fact] public void D() {
		Boot(); Go("JungleTutorial");
		var sc = Get<TargetsPanel>("TargetsPanel").scroll;
		var cam = Object.FindObjectOfType<Camera>();
		o.WriteLine("cam " + cam.name + " " + cam.orthographicSize + " scene " + cam.gameObject.scene.name);
		Vector2 p = Obj("DexPreview").transform.position;
		o.WriteLine("dex " + p + " content " + sc.content.anchoredPosition);
		Vector2 l; bool ok = RectTransformUtility.ScreenPointToLocalPointInRectangle(sc.window, p, cam, out l);
		o.WriteLine("local " + ok + " " + l + " rect " + sc.window.rect);
		TapScreen(p);
		o.WriteLine("shown " + (TargetInfo.instance.shownTarget == null ? "none" : TargetInfo.instance.shownTarget.name) + " content " + sc.content.anchoredPosition);
	}
}
