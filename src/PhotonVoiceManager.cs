/*
 * Keeps two microphone flags, transmit and mute, in PlayerPrefs so they last across sessions. It
 * shows each flag on its button as full or half alpha and pushes it to the registered voice
 * objects. Start restores the stored flags. Login registers each voice object: only the local one
 * gets transmit, and every one gets mute. The two setters are linked: turning transmit on also
 * turns mute on, and turning mute off also turns transmit off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotonVoiceManager : MonoBehaviour {

	[SerializeField]
	private UIButton microphone_Transmit_UIButton;//状态：通话中/暂请勿扰，对应选中/未选中
	[SerializeField]
	private UIButton microphone_Mute_UIButton;//状态：静音中/语音广播，对应选中/未选中

	//我的人类语音包
	private HumanPhotonVoice myHumanPhotonVoice;
	//人类语音包列表
	private List<HumanPhotonVoice> humanPhotonVoiceList=new List<HumanPhotonVoice>();


	//Microphone_Transmit为true为语音进行中
	//可以被变量接收，而不是使用此属性
	public static bool Microphone_Transmit{
		// The default of 1 makes transmit read true when nothing has been stored yet.
		get{
			//如果存储值为0返回false，否则返回true
			if (PlayerPrefs.GetInt ("Microphone_Transmit", 1)==0) {
				return false;
			} else {
				return true;
			}
		}
		set{
			//如果参数b为true，则存储值为1，否则存储值为0
			PlayerPrefs.SetInt ("Microphone_Transmit", value?1:0);
			//储存到本地
			PlayerPrefs.Save ();
		}
	}

	//Microphone_Mute为true静音开启
	//可以被变量接收，而不是使用此属性
	public static bool Microphone_Mute{
		get{
			// The default of 0 makes mute read false when nothing has been stored yet.
			if (PlayerPrefs.GetInt ("Microphone_Mute", 0)==0) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetInt ("Microphone_Mute", value?1:0);
			PlayerPrefs.Save ();
		}
	}


	void Start() {
		// No voice object is registered yet, so this only updates the buttons and the stored
		// values.
		Initialized ();
	}

	/// <summary>
	/// Initialized属性：读取上次会话中储存的值设置麦克风。
	/// </summary>
	private void Initialized(){
		//设置麦克风属性，读取上次会话中储存的值
		SetMicrophone_Transmit (Microphone_Transmit);
		// Mute is read again after transmit has run. With the defaults (transmit 1, mute 0),
		// transmit true forces mute true, so both end up true.
		SetMicrophone_Mute (Microphone_Mute);
	}

	/// <summary>
	/// Login方法：语音包登陆。如果参数isMine为ture，
	/// 会设置我的语音包，并且Transmit()。
	/// </summary>
	/// <param name="_humanPhotonVoice">语音包.</param>
	public void Login(HumanPhotonVoice _humanPhotonVoice,bool isMine){
		//将对象加入语音包列表
		humanPhotonVoiceList.Add (_humanPhotonVoice);

		//如果参数isMine为ture
		if (isMine) {
			//设置我的语音包
			myHumanPhotonVoice = _humanPhotonVoice;
			//如果主动说话属性为true，调用语音包的Transmit()，使其主动说话状态生效
			if (Microphone_Transmit) {
				myHumanPhotonVoice.Transmit (true);
			} else {
				myHumanPhotonVoice.Transmit (false);
			}
		}
		// Mute reaches every registered voice object, remote ones included. Nothing stops the same
		// object from being added twice.
		_humanPhotonVoice.Mute (Microphone_Mute);
	}


	/// <summary>
	/// Microphone_Transmit_Switch方法：麦克风主动说话按钮绑定方法。
	/// </summary>
	public void Microphone_Transmit_Switch(){
		//如果Microphone_Transmit为ture，
		if (Microphone_Transmit) {
			SetMicrophone_Transmit (false);
		} else {
			SetMicrophone_Transmit (true);
		}
	}

	/// <summary>
	/// SetMicrophone_Transmit方法：设置麦克风主动说话属性、更改按钮显示，
	/// 赋值人类语音包，调用方法按需设置静音属性
	/// </summary>
	/// <param name="b">If set to <c>true</c>.</param>
	private void SetMicrophone_Transmit(bool b){
		//如果参数b为false
		if (!b) {
			//修改按钮显示（defaultColor改为50%的Alpha颜色）
			microphone_Transmit_UIButton.defaultColor=new Color (1, 1, 1, 0.5f);
		} else {
			//修改按钮显示（defaultColor改为100%的Alpha颜色）
			microphone_Transmit_UIButton.defaultColor=new Color (1, 1, 1, 1);
		}

		//Microphone_Transmit赋值参数b
		Microphone_Transmit = b;

		//我的人类语音包设置主动说话状态，如果被赋值了
		if (myHumanPhotonVoice != null) {
			//调用我的人类语音包Transmit方法，设置主动说话状态
			myHumanPhotonVoice.Transmit (b);
		}

		//如果参数b为ture
		if (b) {
			// Passing true means SetMicrophone_Mute does not call back here, so the two setters
			// cannot loop.
			SetMicrophone_Mute (true);
		}
	}



	/// <summary>
	/// Microphone_Mute_Switch方法：麦克风静音按钮绑定方法。
	/// </summary>
	public void Microphone_Mute_Switch(){
		//如果Microphone_Mute为ture，
		if (Microphone_Mute) {
			// Turning mute off also switches transmit off. That call passes false, so it does not
			// turn mute back on.
			SetMicrophone_Mute (false);
		} else {
			SetMicrophone_Mute (true);
		}
	}



	/// <summary>
	/// SetMicrophone_Mute方法：设置麦克风静音属性、更改按钮显示。
	/// </summary>
	/// <param name="b">If set to <c>true</c>.</param>
	private void SetMicrophone_Mute(bool b){
		//如果参数b为false
		if (!b) {
			//修改按钮显示（defaultColor改为50%的Alpha颜色）
			microphone_Mute_UIButton.defaultColor=new Color (1, 1, 1, 0.5f);
		} else {
			//修改按钮显示（defaultColor改为100%的Alpha颜色）
			microphone_Mute_UIButton.defaultColor=new Color (1, 1, 1, 1);
		}

		//Microphone_Mute赋值参数
		Microphone_Mute = b;

		//遍历人类语音包列表
		for(int i=0;i<humanPhotonVoiceList.Count;i++){
			//如果当前人类语音包不为空
			if (humanPhotonVoiceList [i] != null) {
				//调用人类语音包属性Mute()，设置静音
				humanPhotonVoiceList [i].Mute (Microphone_Mute);
			}
		}

		//如果参数b为false
		if (!b) {
			//关闭主动说话
			SetMicrophone_Transmit (false);
		}
	}
}
