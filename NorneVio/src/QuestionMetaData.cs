/*
 * Holds a question's title and keywords as two settable strings, with no other logic.
 */
using NorneVio;
namespace NorneVio
{
    public class QuestionMetaData
    {
        public string Title { get; set; }
        public string Keywords { get; set; }
    }
}
