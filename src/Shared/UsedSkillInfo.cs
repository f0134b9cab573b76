
namespace Shared
{
    public class UsedSkillInfo {
        public byte         play_order;
        public int          skill_index;

        public UsedSkillInfo() {}
        public UsedSkillInfo(byte _play_order, int _skill_index) { this.play_order = _play_order; this.skill_index = _skill_index; }
    }

	public class OccurIngameEventFactory
	{
		/// <summary>
		/// Unknown event types fall through the switch and return null, so callers must check the
		/// result.
		/// </summary>
		public static OccurInGameEventInfo Create(OccurInGameEventInfo baseEvent)
		{
			OccurInGameEventInfo eventInfo = null;

			// eventType is cast to eInGameEvent; only the seven cases below build a subclass.
			switch (baseEvent.eventType)
			{
				case eInGameEvent.BONNIE_USE_SKILL:			// 보니 스킬 사용
					eventInfo = new BonnieUseSkillEvent(baseEvent);
					break;
				case eInGameEvent.MALENA_USE_SKILL_TO_SELF:	// 말레나 스킬 사용 - 자신
					eventInfo = new MalenaUseSkillToSelfEvent(baseEvent);
					break;
				case eInGameEvent.MALENA_USE_SKILL_TO_PLAYER:// 말레나 스킬 사용 - 타인
					eventInfo = new MalenaUseSkillToPlayerEvent(baseEvent);
					break;
				case eInGameEvent.ALICE_USE_SKILL_TO_SELF:  //  앨리스 스킬 사용 - 자신
                    eventInfo = new AliceUseSkillToSelfEvent(baseEvent);
                    break;
                case eInGameEvent.ALICE_USE_SKILL_TO_PLAYER:  //  앨리스 스킬 사용 - 타인
                    eventInfo = new AliceUseSkillToPlayerEvent(baseEvent);
                    break;
                case eInGameEvent.SETTI_USE_SKILL:          //  세티 스킬 사용
                    eventInfo = new SettiUseSkill(baseEvent);
				    break;
                case eInGameEvent.JAM_USE_SKILL:     		// 잼 스킬 사용
                    eventInfo = new JamUseSkillEvent(baseEvent);
                    break;
			}

			return eventInfo;
		}
	}
    #region class if skill events
	/// <summary>
	/// 게임 내에서 보니 스킬을 사용 했을 때 - 이벤트 컨텐츠 : "바람방향/바람크기"
	/// </summary>
    public class BonnieUseSkillEvent : OccurInGameEventInfo
	{
		private byte _windDir;
		private byte _windSpeed;

		/// <summary>
		/// Content is split on "/", with wind direction first and wind speed second.
		/// </summary>
		readonly string[] _delim = { "/" };

		public BonnieUseSkillEvent() {}
        /// <summary>
        /// Each subclass copies type and content and parses at once; the parameterless constructor
        /// skips parsing and leaves defaults.
        /// </summary>
        public BonnieUseSkillEvent(OccurInGameEventInfo eventInfo) : base(eventInfo.eventType, eventInfo.eventContent)
        {
			this.CalculateConent();
        }

		public byte	WindDir
		{
			get { return _windDir; }
		}
		public byte	WindSpeed
		{
			get { return _windSpeed; }
		}

		public override void CalculateConent()
		{
 			// Empty parts are dropped, so "3//7" still yields two values; with fewer than two
 			// parts both stay 0, and parts past the second are ignored.
 			string[] sp_texts = this.eventContent.Split(_delim, System.StringSplitOptions.RemoveEmptyEntries);
			if (sp_texts.Length >= 2) 
			{
				// Convert.ToByte throws on text that is not a number or is above 255, e.g.
				// "300/5".
				this._windDir		= System.Convert.ToByte(sp_texts[0]);
				this._windSpeed		= System.Convert.ToByte(sp_texts[1]);
			}
		}
	}

	/// <summary>
	/// 게임 내에서 말레나 스킬을 사용 했을 때(타인) - 이벤트 컨텐츠 : "사용스킬 인덱스"
	/// </summary>
	public class MalenaUseSkillToPlayerEvent : OccurInGameEventInfo
	{
		private int _usedSkillIndex;

		public MalenaUseSkillToPlayerEvent() {}
        public MalenaUseSkillToPlayerEvent(OccurInGameEventInfo eventInfo) : base(eventInfo.eventType, eventInfo.eventContent)
        {
			this.CalculateConent();
        }

		public int SkillIndex
		{
			get { return _usedSkillIndex; }
		}

		public override void CalculateConent()
		{
			// A failed parse sets the index to 0.
			int.TryParse(this.eventContent, out _usedSkillIndex);
		}
	}

	/// <summary>
	/// 게임 내에서 말레나 스킬을 사용 했을 때(자신) - 이벤트 컨텐츠 : "사용스킬 인덱스"
	/// </summary>
	public class MalenaUseSkillToSelfEvent : OccurInGameEventInfo
	{
		private int _usedSkillIndex;

		public MalenaUseSkillToSelfEvent() {}
        public MalenaUseSkillToSelfEvent(OccurInGameEventInfo eventInfo) : base(eventInfo.eventType, eventInfo.eventContent)
        {
			this.CalculateConent();
        }

		public int SkillIndex
		{
			get { return _usedSkillIndex; }
		}

		public override void CalculateConent()
		{
			int.TryParse(this.eventContent, out _usedSkillIndex);
		}
	}

    /// <summary>
    /// 게임 내에서 앨리스 스킬을 사용 했을 때(타인) - 이벤트 컨텐츠 : "영향받어히는 비율"
    /// </summary>
    public class AliceUseSkillToPlayerEvent : OccurInGameEventInfo
    {
        private float _decreaseRate;

        public AliceUseSkillToPlayerEvent() { }
        public AliceUseSkillToPlayerEvent(OccurInGameEventInfo eventInfo)
            : base(eventInfo.eventType, eventInfo.eventContent)
        {
            this.CalculateConent();
        }

        public float DecreaseRate
        {
            get { return _decreaseRate; }
        }

        public override void CalculateConent()
        {
            // float.TryParse uses the invariant culture, so the decimal separator is a dot on
            // every device; failure gives 0.
            float.TryParse(this.eventContent, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out _decreaseRate);
        }
    }

    /// <summary>
    /// 게임 내에서 앨리스 스킬을 사용 했을 때(자신) - 이벤트 컨텐츠 : "샷 타입"
    /// </summary>
    public class AliceUseSkillToSelfEvent : OccurInGameEventInfo
    {
        private int _shotType;

        public AliceUseSkillToSelfEvent() { }
        public AliceUseSkillToSelfEvent(OccurInGameEventInfo eventInfo)
            : base(eventInfo.eventType, eventInfo.eventContent)
        {
            this.CalculateConent();
        }

        public int ShotType
        {
			get { return _shotType; }
        }

		public override void CalculateConent()
		{
			// Non-numeric content gives shot type 0.
			int.TryParse(this.eventContent, out _shotType);
		}
    }

    /// <summary>
    /// 게임 내에서 세티 스킬을 사용 했을 때 - 이벤트 컨텐츠 : "오브젝트yid"
    /// </summary>
    public class SettiUseSkill : OccurInGameEventInfo
    {
        private byte _objectId;

        public SettiUseSkill() { }
        public SettiUseSkill(OccurInGameEventInfo eventInfo)
            : base(eventInfo.eventType, eventInfo.eventContent)
        {
            this.CalculateConent();
        }

        public byte ObjectId
        {
            get { return _objectId; }
        }

		public override void CalculateConent()
		{
            // Values outside 0 to 255 fail to parse and give 0.
            byte.TryParse(this.eventContent, out _objectId);
		}
    }

    /// <summary>
    /// 잼이 피스톤를 사용하면 작동한다.
    /// </summary>
    public class JamUseSkillEvent : OccurInGameEventInfo
    {
        private float _decreaseRate;

        public JamUseSkillEvent() { }
        public JamUseSkillEvent(OccurInGameEventInfo eventInfo) : base(eventInfo.eventType, eventInfo.eventContent)
        {
            this.CalculateConent();
        }

        public float DecreaseRate
        {
            get { return _decreaseRate; }
        }

        public override void CalculateConent()
        {
            float.TryParse(this.eventContent, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out _decreaseRate);
        }
    }
    #endregion
}
