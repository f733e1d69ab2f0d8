/*
 * Builds lowercase names as prefix-customerID-circleID, so circleID "X1" with customerID "ABC"
 * gives "cn-abc-x1".
 */
using System;

namespace MessagesPCL
{
    public class CircleNaming
    {
		public static string GenerateCircleName(string circleID, string customerID)
		{
			return string.Format("CN-{0}-{1}", customerID, circleID).ToLower();
		}

		public static string GenerateAuthQueueName(string circleID, string customerID)
		{
			return string.Format("AQN-auth-{0}-{1}", customerID, circleID).ToLower();
		}
	}
}
