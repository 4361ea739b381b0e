/*
 * OnBlock raises OnBlockEvent for any subscribers and does nothing when there are none.
 */
using UnityEngine;

public class PMCharacterAnimEventListener : MonoBehaviour
{
    public delegate void OnBlockEventHanlder();
    public event OnBlockEventHanlder OnBlockEvent; 
	
    public void OnBlock()
	{
        if( OnBlockEvent != null )
            OnBlockEvent();
	}
}
