/*
 * Defines the numbered vocabularies for a player avatar: colours, animations, face parts, body
 * parts, main parts and player type. Most members carry attributes that attach a label, a
 * resource-name format string, or per-player-type material names and indices to the value. Every
 * enum except ColorType ends in Kind, whose implicit value equals the number of members declared
 * before it.
 */
namespace PlayerAvatar
{
	/// <summary>
	/// Gold ends the consecutive run at 12. EtcStart and Kind are pinned to 30 and 40, so the
	/// values 13 to 29 have no name, and Kind here is not a member count.
	/// </summary>
	public enum ColorType {
		Red,
		Blue,
		Green,
		Yellow,
		White,
		Black,
		Purple,
		Orange,
		Aquamarine,
		Pink,
		NavyBlue,
		Gray,
		Gold,
		EtcStart	= 30,
		Kind		= 40
	}

	/// <summary>
	/// Values follow declaration order from 0, so inserting a member anywhere but just before Kind
	/// shifts every later value and Kind itself. Labels can repeat across prefixes, as Walk does
	/// for F_Walk, G_Walk and C_Walk, so a label alone does not identify a member.
	/// </summary>
	public enum AnimationId {
		[LabelAttribute("Stand")]
		F_Stand,
		
		[LabelAttribute("Walk")]
		F_Walk,
		
		[LabelAttribute("HalfSpeed")]
		F_Halfspeed,
		
		[LabelAttribute("FullSpeed")]
		F_Fullspeed,
		
		[LabelAttribute("SlidingRight")]
		F_SlidingRight,
		
		[LabelAttribute("SlidingLeft")]
		F_SlidingLeft,
		
		[LabelAttribute("JumpA")]
		F_JumpA,
		
		[LabelAttribute("JumpB")]
		F_JumpB,
		
		[LabelAttribute("TrapARight")]
		F_TrapARight,
		
		[LabelAttribute("TrapALeft")]
		F_TrapALeft,
		
		[LabelAttribute("TrapBRight")]
		F_TrapBRight,
		
		[LabelAttribute("TrapBLeft")]
		F_TrapBLeft,
		
		[LabelAttribute("DirectShotRight")]
		F_DirectshotRight,
		
		[LabelAttribute("DirectShotLeft")]
		F_DirectshotLeft,
		
		[LabelAttribute("VolleyShotRight")]
		F_VolleyshotRight,
		
		[LabelAttribute("VolleyShotLeft")]
		F_VolleyshotLeft,
		
		[LabelAttribute("Heading")]
		F_Heading,
		
		[LabelAttribute("DivingHead")]
		F_Divinghead,
		
		[LabelAttribute("DribbleA")]
		F_DribbleA,
		
		[LabelAttribute("DribbleB")]
		F_DribbleB,
		
		[LabelAttribute("DribbleShotRight")]
		F_DribbleshotRight,
		
		[LabelAttribute("DribbleShotLeft")]
		F_DribbleshotLeft,
		
		/// <summary>
		/// The label differs from the member name here: F_TurnRight carries TurnARight, and
		/// F_TurnLeft below carries TurnALeft.
		/// </summary>
		[LabelAttribute("TurnARight")]
		F_TurnRight,
		
		[LabelAttribute("TurnALeft")]
		F_TurnLeft,
		
		[LabelAttribute("PathRight")]
		F_PathRight,
		
		[LabelAttribute("PathLeft")]
		F_PathLeft,
		
		[LabelAttribute("CrossShotRight")]
		F_CrossshotRight,
		
		[LabelAttribute("CrossShotLeft")]
		F_CrossshotLeft,
		
		[LabelAttribute("Trip")]
		F_Trip,
		
		[LabelAttribute("PlaySetRight")]
		F_PlaysetRight,
		
		[LabelAttribute("PlaySetLeft")]
		F_PlaysetLeft,
		
		[LabelAttribute("StandB")]
		F_StandB,
		
		[LabelAttribute("Joy")]
		F_Joy,
		
		[LabelAttribute("Decline")]
		F_Decline,
		
		[LabelAttribute("Applause")]
		F_Applause,
		
		[LabelAttribute("JumpRight")]
		G_JumpRight,
		
		[LabelAttribute("JumpLeft")]
		G_JumpLeft,
		
		[LabelAttribute("HighJumpRight")]
		G_HighjumpRight,
		
		[LabelAttribute("HighJumpLeft")]
		G_HighjumpLeft,
		
		[LabelAttribute("VerticalJump")]
		G_Verticaljump,
		
		[LabelAttribute("CatchFront")]
		G_CatchFront,
		
		[LabelAttribute("CatchRight")]
		G_CatchRight,
		
		[LabelAttribute("CatchLeft")]
		G_CatchLeft,

		// 이 컨테이너에서 넘어지는 모션은 Left로 만듬
		[LabelAttribute("PratfallLeft")]
		G_Pratfall,
		
		[LabelAttribute("Frustrated")]
		G_Frustrated,
		
		[LabelAttribute("Applause")]
		G_Applause,
		
		[LabelAttribute("Walk")]
		G_Walk,
		
		[LabelAttribute("Ready")]
		G_Ready,
		
		[LabelAttribute("Lie")]
		G_Lie,
		
		[LabelAttribute("JumpOutLeft")]
		G_Jumpout,
		
		[LabelAttribute("StandUp")]
		G_Standup,
		
		[LabelAttribute("Walk")]
		C_Walk,
		
		[LabelAttribute("Select")]
		C_Select,
		
		[LabelAttribute("TrophyA")]
		C_TrophyA,
		
		[LabelAttribute("TrophyB")]
		C_TrophyB,

		[LabelAttribute("TrophyHurryA")]
		C_TrophyHurrayA,
		
		[LabelAttribute("TrophyHurryB")]
		C_TrophyHurrayB,
		
		[LabelAttribute("TrophyJumpA")]
		C_TrophyJumpA,
		
		[LabelAttribute("TrophyJumpB")]
		C_TrophyJumpB,
		
		[LabelAttribute("TrophyOneHand")]
		C_TrophyOnehand,

		/// <summary>
		/// These members come after the C_ group, so their values continue on from C_TrophyOnehand
		/// rather than sitting beside the other F_ members.
		/// </summary>
		[LabelAttribute("PlaySetStandLeft")]
		F_PlaySetStandLeft,

		[LabelAttribute("PlaySetStandRight")]
		F_PlaySetStandRight,

		[LabelAttribute("PratfallRight")]
		G_PratfallRight,
		
		[LabelAttribute("DriveShotARight")]
		F_DriveShotARight,
		
		[LabelAttribute("OverHeadRight")]
		F_OverHeadRight,

		[LabelAttribute("OverHeadLeft")]
		F_OverHeadLeft,

		Kind
	}
	
	/// <summary>
	/// Each format pads its argument to at least three digits under .NET composite formatting, so
	/// Eye formatted with 7 gives FaceEye/face_eye_007. Kind is 6.
	/// </summary>
	public enum FacePart
	{	
		[NameFormatAttribute("FaceBase/face_base_{0:d3}")]
		Base = 0,
		
		[NameFormatAttribute("FaceWrinkle/face_wrinkle_{0:d3}")]
		Wrinkle,
		
		[NameFormatAttribute("FaceEye/face_eye_{0:d3}")]
		Eye,
		
		[NameFormatAttribute("FaceEyebrow/face_eyebrow_{0:d3}")]
		Eyebrow,
		
		[NameFormatAttribute("FaceMouth/face_mouth_{0:d3}")]
		Mouth,
		
		[NameFormatAttribute("FaceBeard/face_beard_{0:d3}")]
		Beard,

		Kind
	}

	/// <summary>
	/// Each attribute holds a two-entry array. The Shirt and Gloves strings show that the first
	/// entry serves field players and the second serves goalkeepers, the same order as PlayerType.
	/// Within each slot the material indices do not collide: the first slot uses 0 to 5, with
	/// Gloves at -1, and the second uses 0 to 6.
	/// </summary>
	public enum BodyPart {
		/// <summary>
		/// Skin's formats use only argument 0, so any further format arguments are ignored.
		/// </summary>
		[PlayerNameFormatAttribute(new string[] { "skin_{0:d2}", "skin_{0:d2}"})]
		[PlayerMaterialNameAttribute(new string[] { "body_skin", "body_skin" })]
		[PlayerMaterialIndexAttribute(new int[] { 0, 2})]
		Skin	= 0,

		/// <summary>
		/// In the goalkeeper slot the shirt uses index 0, material body_keeper_top and the format
		/// KeeperShirt/keeper_shirt_{0:d2}_{1:d2}; arguments 3 and 1 give
		/// KeeperShirt/keeper_shirt_03_01.
		/// </summary>
		[PlayerMaterialIndexAttribute(new int[] { 4, 0})]
		[PlayerNameFormatAttribute(new string[] { "FieldShirt/field_shirt_{0:d2}_{1:d2}", "KeeperShirt/keeper_shirt_{0:d2}_{1:d2}"})]
		[PlayerMaterialNameAttribute(new string[] { "body_top", "body_keeper_top"})]
		Shirt,

		[PlayerMaterialNameAttribute(new string[] { "body_bottom", "body_bottom"})]
		[PlayerMaterialIndexAttribute(new int[] { 3, 4})]
		[PlayerNameFormatAttribute(new string[] { "Pants/pants_{0:d2}_{1:d2}", "Pants/pants_{0:d2}_{1:d2}"})]
		Pants,

		[PlayerMaterialIndexAttribute(new int[] { 2, 3})]
		[PlayerMaterialNameAttribute(new string[] {"body_sox", "body_sox"})]
		[PlayerNameFormatAttribute(new string[] { "Socks/socks_{0:d2}_{1:d2}", "Socks/socks_{0:d2}_{1:d2}"})]
		Socks,

		[PlayerMaterialIndexAttribute(new int[] { 1, 1})]
		[PlayerMaterialNameAttribute(new string[] {"body_shoes", "body_shoes"})]
		[PlayerNameFormatAttribute(new string[] { "Shoes/shoes_{0:d2}_{1:d2}", "Shoes/shoes_{0:d2}_{1:d2}"})]
		Shoes,

		/// <summary>
		/// The first slot holds -1 and dummy placeholders, so only the goalkeeper slot has a real
		/// glove material and format.
		/// </summary>
		[PlayerMaterialIndexAttribute(new int[] { -1, 5})]
		[PlayerMaterialNameAttribute(new string[] { "dummy","body_keeper_glove"})]
		[PlayerNameFormatAttribute(new string[] { "dummy", "KeeperGlove/keeper_glove_{0:d2}_{1:d2}"})]
		Gloves,

		/// <summary>
		/// Unlike the other parts, this format reads argument 2 first and then argument 0, and
		/// skips argument 1. Formatting it with fewer than three arguments therefore fails.
		/// </summary>
		[PlayerMaterialIndexAttribute(new int[] { 5, 6})]
		[PlayerMaterialNameAttribute(new string[] {"body_number",  "body_number"})]
		[PlayerNameFormatAttribute(new string[] { "Number/number_{2:d2}_{0:d2}", "Number/number_{2:d2}_{0:d2}"})]
		Number,
		
		Kind
	}

	/// <summary>
	/// Body pads its number to two digits while Head and Hair pad to three, so 4 gives body04 but
	/// head004.
	/// </summary>
	public enum MainPart {
		[NameFormatAttribute("body{0:d2}")]
		[IdntAttribute("body")]
		Body	= 0,

		[NameFormatAttribute("head{0:d3}")]
		[IdntAttribute("head")]
		Head,

		[NameFormatAttribute("hair{0:d3}")]
		[IdntAttribute("hair")]
		Hair,

		Kind
	}
	
	/// <summary>
	/// Kind is 2, the same as the length of every array on the BodyPart attributes.
	/// </summary>
	public enum PlayerType {
		FieldPlayer,
		GoalKeeper,
		Kind
	}
}
