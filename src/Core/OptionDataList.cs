/*
 * Specializes the pool base for BaseOptionData, passing 30 to its constructor.
 */
using UnityEngine;

namespace Core
{
	internal class OptionDataList : AudioSourcePool<BaseOptionData>
	{
		public OptionDataList() : base(30)
		{
		}
	}
}
