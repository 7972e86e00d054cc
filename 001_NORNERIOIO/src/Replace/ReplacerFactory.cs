/*
 * Base for choosing a line replacer; GetAtypicalReplacer returns null by default, meaning none.
 */
namespace NORNERIO.IO.Replace
{
    public abstract class ReplacerFactory
    {
        public abstract ReplacerBase GetReplacer(string line);

        protected virtual ReplacerBase GetAtypicalReplacer(string line)
        {
            return null;
        }

    }
}
