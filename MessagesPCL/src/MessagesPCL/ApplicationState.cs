/*
 * Two application states, each with StringValue text equal to its name.
 */
namespace MessagesPCL
{
    public enum ApplicationState
    {
        [StringValue("Awake")]
        Awake,

        [StringValue("Sleeping")]
        Sleeping
    }
}
