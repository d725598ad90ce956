namespace Protocol {

	// MailContentData 的选择子，与 ENMMAILTYPE 取值相同
	public enum MailType {
		/// <summary>
		/// The numbers are explicit. Any change must be made together with the matching ENMMAILTYPE
		/// value.
		/// </summary>
		MailType_Tire = 0,		// EMT_TIRE_GIFT
		MailType_FriendChallenge_Result = 1,		// EMT_CHALLENGE_RESULT
		MailType_SystemMsg = 2,		// EMT_SYSTEM_MSG
		MailType_StrangerMsg = 3,		// EMT_STRANGER_MSG
	}
}	// namespace Protocol
