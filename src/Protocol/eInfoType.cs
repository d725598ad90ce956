namespace Protocol {

	// FriendChallengeInfoData 的选择子，与 FRIEND_CHALLENGE_INFO_TYPE 取值相同
	public enum eInfoType {
		/// <summary>
		/// The numbers are explicit. Any change must be made together with the matching
		/// FRIEND_CHALLENGE_INFO_TYPE value.
		/// </summary>
		Friend_Challenge_MyInfo = 0,		// FCIT_CHALLENGE
		Friend_Challenge_FriendInfo = 1,		// FCIT_CHALLENGED
		Friend_Challenge_Result_Info = 2,		// FCIT_RESULT
	}
}	// namespace Protocol
