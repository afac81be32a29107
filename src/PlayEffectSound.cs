/*
 * Holds a sound type set on the component; Start does nothing with it.
 */
using UnityEngine;

public class PlayEffectSound : MonoBehaviour
{
	
	public SoundType effectSoundType;
	
	void Start()
	{
	}

}
