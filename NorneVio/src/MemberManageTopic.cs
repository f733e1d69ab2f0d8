/*
 * Request shapes for membership changes: one topic and member with an action, many topics and
 * members with one action, and many members set to one new join status. Every list field starts as
 * null, not as an empty list.
 */
using System;
using System.Collections.Generic;
namespace NorneVio
{
	public class MemberManageTopic
	{
		public string TopicId = null;
		public string MemberMpfId = null;
		public MemberManageAction Action = MemberManageAction.NONE;
	}

	public class TopicMemberManage
	{
		public List<string> TopicIDs = null;
		public List<string> MemberMPFIDs = null;
		public MemberManageAction Action = MemberManageAction.NONE;
	}

	public class GenericMemberManage
	{
		public List<string> MemberIds = null;
		public MemberJoinStatus NewStatus = MemberJoinStatus.Member_Indeterminate;
	}
}
