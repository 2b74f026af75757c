/*
 * Sizes the fullscreen window to a 1280x720 box stretched to the monitor's aspect ratio. The size
 * is measured once, cached in static fields and then applied.
 */
using UnityEngine;

public class GameResolutionSetting : MonoBehaviour {
	private static int scaleWidth = 0;
	private static int scaleHeight;

	void Awake(){
		SetGameResolution();
	}

	public static void SetGameResolution(){
		//限制游戏窗口最大可以达到 1280*720 大小
		if(scaleWidth == 0 && scaleHeight == 0){
			//屏幕物理分辨率
			int screenPhysicsWidth = Screen.currentResolution.width;
			int screenPhysicsHeight = Screen.currentResolution.height;
			//游戏分辨率 当屏幕物理分辨率小于1280*720时以物理分辨率作为游戏窗口大小 否则以1280*720作为游戏窗口大小
			int screenGameWidth = 1280;
			int screenGameHeight = 720;
			//宽高比
			float screenGameScale = (float)screenGameWidth / (float)screenGameHeight;
			float screenPhysicsScale = (float)screenPhysicsWidth / (float)screenPhysicsHeight;
			// Stretches the box to the monitor's ratio. On a 2560x1080 monitor (ratio 2.37), the
			// width becomes floor(720 x 2.37) = 1706.
			if(screenGameScale < screenPhysicsScale){
				screenGameWidth = Mathf.FloorToInt(screenGameHeight * screenPhysicsScale);
			}else if(screenGameScale > screenPhysicsScale){
				screenGameHeight = Mathf.FloorToInt(screenGameWidth / screenPhysicsScale);
			}
			float physicsToGameScale = (float)screenGameWidth / (float)screenPhysicsWidth;
            // A size is stored only when the monitor is wider than the computed width. Otherwise
            // the fields stay 0 and no resolution is set.
            if(physicsToGameScale < 1){
				scaleWidth = screenGameWidth;
				scaleHeight = screenGameHeight;
            }
		}
		if(scaleWidth > 0 && scaleHeight > 0){
			//以下代码修复在打包为WebPlayer时 游戏分辨率设置为 1280*720之后会出现在屏幕左下角出现一个闪烁的红色黄色白色混合的横条的问题
			if(scaleWidth % 2 == 0){
				scaleWidth += 1;
			}else{
				scaleWidth -= 1;
			}
			Screen.SetResolution(scaleWidth, scaleHeight, true);
		}

	}
}
