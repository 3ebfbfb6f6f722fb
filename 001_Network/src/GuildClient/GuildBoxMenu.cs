/*
 * Destroys this component when the application quits, leaving its GameObject in place.
 */
using UnityEngine; 
 
namespace GuildClient{ 
public class GuildBoxMenu : MonoBehaviour { 
 
	void OnApplicationQuit () { 
 
        Destroy(this); 
	} 
 
} 
} 
