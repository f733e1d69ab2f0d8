/*
 * Metadata kinds numbered 1 to 4; 0 matches none, so a failed GetEnumStringEnumType parse yields
 * no member.
 */
namespace MessagesPCL
{
    public enum MetaDataTypes
    {
        [StringValue("Tags")]
        Tags = 1,

        [StringValue("Stars")]
        Stars = 2,

        [StringValue("UserTags")]
        UserTags = 3,

        [StringValue("UserStars")]
        UserStars = 4
    }
}
