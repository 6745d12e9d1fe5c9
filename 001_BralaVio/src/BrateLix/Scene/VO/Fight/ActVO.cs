/*
 * Protobuf-serialized action data. An ActVO names an action, holds its steps keyed by int in
 * actSteps, and carries loopStart, loopEnd and len. Each ActStepVO is one step, with an animator
 * key/value, effect, timing, sound, camera-shake and item settings. effectPos and itemPos turn the
 * comma-separated position strings into vectors on first read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight
{
    [ProtoContract]
    public class ActStepVO
    {
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string actKey=string.Empty;
		[ProtoMember(3)]
		public string actValue=string.Empty;
		[ProtoMember(4)]
		public string effect=string.Empty;
		[ProtoMember(5)]
		public float time;
		[ProtoMember(6)]
		public float wait;
		[ProtoMember(7)]
		public int soundId;
		[ProtoMember(8)]
		public string effectPosStr=string.Empty;
		[ProtoMember(9)]
		public float speed;
		[ProtoMember(10)]
		public float effectSpeed;
		[ProtoMember(11)]
		public int effectStop;
		[ProtoMember(12)]
		public int ishit;
		[ProtoMember(13)]
		public int isworld;
		[ProtoMember(15)]
		public string itemName=string.Empty;
		[ProtoMember(16)]
		public string root=string.Empty;
		[ProtoMember(17)]
		public string itemPosStr=string.Empty;
		/// <summary>
		/// Tag 14 is declared after tag 17; protobuf-net matches fields by tag number, not by
		/// declaration order.
		/// </summary>
		[ProtoMember(14)]
		public int type;
		[ProtoMember(18)]
		public float hitwait;
		[ProtoMember(19)]
		public float effectlife;
		[ProtoMember(20)]
		public int islook;
		[ProtoMember(21)]
		public int shakemod;
		[ProtoMember(22)]
		public int shakecount;
		[ProtoMember(23)]
		public float shaketime;
		[ProtoMember(24)]
		public float amplitude;
		[ProtoMember(25)]
		public float shakedelay;
        /// <summary>
        /// Split results cached by the position getters; once set, the strings are not parsed
        /// again.
        /// </summary>
        private string[] ePoses;
        private string[] iPoses;
        private Vector3 _effectPos = Vector3.zero;
        private Vector3 _itemPos = Vector3.zero;


        /// <summary>
        /// Parses effectPosStr on first access; e.g. "0,1.5,-2" gives (0, 1.5, -2). With any part
        /// count other than three the result stays Vector3.zero and is not retried. float.Parse
        /// throws on non-numeric parts and follows the current culture.
        /// </summary>
        public Vector3 effectPos
        {
            get
            {
                if (ePoses == null)
                {
                    ePoses = effectPosStr.Split(',');
                    if (ePoses.Length == 3)
                    {
                        _effectPos.x = float.Parse(ePoses[0]);
                        _effectPos.y = float.Parse(ePoses[1]);
                        _effectPos.z = float.Parse(ePoses[2]);
                    }
                }
                return _effectPos;
            }
        }

        /// <summary>
        /// Same lazy parse and caching as effectPos, applied to itemPosStr.
        /// </summary>
        public Vector3 itemPos
        {
            get
            {
                if (iPoses == null)
                {
                    iPoses = itemPosStr.Split(',');
                    if (iPoses.Length == 3)
                    {
                        _itemPos.x = float.Parse(iPoses[0]);
                        _itemPos.y = float.Parse(iPoses[1]);
                        _itemPos.z = float.Parse(iPoses[2]);
                    }
                }
                return _itemPos;
            }
        }
    }

	[ProtoContract]
	public class ActVO
	{
		[ProtoMember(1)]
		public int id;

		[ProtoMember(2)]
		public string name=string.Empty;
		[ProtoMember(3)]
		public Dictionary<int,ActStepVO> actSteps=null;
		[ProtoMember(4)]
		public int loopStart;
		[ProtoMember(5)]
		public int loopEnd;

		[ProtoMember(6)]
		public int len;
	}

}
