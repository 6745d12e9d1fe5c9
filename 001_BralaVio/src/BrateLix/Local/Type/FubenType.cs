/*
 * Holds three integer constants, MODEL_1 to MODEL_3, with values 1 to 3.
 */
using System;
namespace BrateLix.Local.Type
{
	public class FubenType
	{
		public const int MODEL_1 = 1;
		public const int MODEL_2 = 2;
		public const int MODEL_3 = 3;
	}
}
