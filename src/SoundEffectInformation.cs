/*
 * One monster's sound timings: per animation clip, the sounds (game sound index) and when they start.
 */
using System.Collections.Generic;

public class SoundEffectInformation {

	public class SoundEffectTime {
		public float	fBeginTime;
		public int		nAnimationSound;
	}

	public class AnimationSound {
		public string	animationName;
		public List<SoundEffectTime>	listSoundEffectTime = new List<SoundEffectTime>();
	}

	public List<AnimationSound>	listAnimation = new List<AnimationSound>();
}
