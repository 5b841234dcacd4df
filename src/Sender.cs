using UnityEngine;

public class Sender {
	public GameObject m_reciever=null;
	
	public Sender(){
		Debug.Log("Sender");
	}
	
	/// <summary>
	/// Clearing the receiver makes each assignment trigger exactly one message.
	/// </summary>
	public void SwitchCamera() {
        //if a reciever is set, send it the switch message once
        if (m_reciever != null) 
        {
			Debug.Log("Send message");
            m_reciever.SendMessage("SwitchCamera");
            m_reciever = null;
        }
    }
	
}
