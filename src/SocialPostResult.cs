/*
 * Result of a social post: which network was used and whether it succeeded.
 */
using UnityEngine;

public class SocialPostResult
{
	public enum SocialPostType
	{
		SPT_Twitter,
		SPT_Facebook,
		SPT_None
	}
	
	public SocialPostType Type = SocialPostType.SPT_None;
	public bool Succeed = true;
}
