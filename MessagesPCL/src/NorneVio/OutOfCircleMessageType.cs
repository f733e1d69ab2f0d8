namespace NorneVio
{
    /// <summary>
    /// Declared in NorneVio, not MessagesPCL, so callers need that namespace.
    /// </summary>
    public enum OutOfCircleMessageType
    {
        CustomerCodeRequest = 1,
        StringMessage = 2,
        CustomerCodeDelivery = 3
    }
}
