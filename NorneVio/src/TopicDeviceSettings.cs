namespace NorneVio
{
    public class TopicDeviceSettings
    {
        /// <summary>
        /// This is whether he was on TX (PTT down) when the app last closed or restarted
        /// THIS IS HANDLED BY CLIENT
        /// </summary>
        public bool PaPttCurrentlyTunedIn
        {
            get;
            set;
        } = false;

    }

}
