/*
 * Applies a changer to a block only when the condition holds for the block as a whole; otherwise
 * the block is returned unchanged.
 */
using System;
using NORNERIO.IO;

namespace NORNERIO.IO
{
    public class StringReplacer
    {
        private string _block;
        private StringCondition _condition;
        private StringChanger _changer;

        public StringReplacer(string block, StringCondition condition, StringChanger changer)
        {
            _block = block;
            _condition = condition;
            _changer = changer;
        }

        public string Replace()
        {
            if(_condition.IsConditionTrue(_block))
            {
                // The changer reads from its own provider and not from _block, so the provider
                // must hold the same text. A failed change throws, with the changer's Error as the
                // inner exception.
                if(_changer.Change())
                {
                    return _changer.GetResult();
                }else
                {
                    throw new Exception("Ошибка замены в строке!", _changer.Error);
                }
            }

            return _block;
        }
    }
}
