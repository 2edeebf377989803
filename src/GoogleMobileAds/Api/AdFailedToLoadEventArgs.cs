/*
 * Event arguments that pass one settable text Message to handlers.
 */
namespace GoogleMobileAds.Api
{
    using System;
    using UnityEngine;

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
