/*
 * Declares a contract for reading company data and three small enums; JoinType and ReturnType
 * start at 0, but ActionType starts at 1, so its default value 0 matches none of its members.
 */
namespace MainWebsite.DataClass
{
    public interface iDataContent
    {
        COMP_MAS ListCompMas { get; set; }

        COMP_MAS GetCompany();
        string GetCompMaster();
    }
    public enum JoinType
    {
        Inner = 0,
        Left = 1
    }

    public enum ActionType
    {
        STONE_DETAIL = 1,
        HOLD = 2
    }
    public enum ReturnType
    {
        JSonString = 0,
        ListOfClass = 1
    }
}
