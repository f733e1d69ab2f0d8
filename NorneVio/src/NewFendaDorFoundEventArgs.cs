/*
 * Event data bundling an app ID, a host and a flag telling whether it was a rejoin.
 */
using System;

namespace NorneVio
    {

	public class NewFendaDorFoundEventArgs : EventArgs
		{ 
		public string							AppID { get; set; } = null;

		public IFendaDorHost						Host { get; set; } = null;

		public bool								WasRejoin { get; set; } = false;
		}
	}
