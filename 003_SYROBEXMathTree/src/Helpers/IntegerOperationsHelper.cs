using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Helpers
{
    /// <summary>
    /// Arithmetic on non-negative integers stored as ulong arrays, least significant block first,
    /// each block holding BaseLength decimal digits below BaseValue.
    /// </summary>
    class IntegerOperationsHelper
    {
        /// <summary>
        /// База значения 
        /// </summary>
        public static ulong BaseValue = 100000000;

        /// <summary>
        /// Количество цифр с базе
        /// </summary>
        public static int BaseLength=8;

        #region Вспомогательная работа с очередями цифр

        /// <summary>
        /// Получает текст заполненный ведущими нулями до требуемого размера
        /// </summary>
        /// <param name="digit">цифра</param>
        /// <param name="blockSize">размер в котором представляется цифра</param>
        /// <returns></returns>
        public static string Digit2Str(ulong digit, uint blockSize)
        {
            // Pads on the left only; a value already longer than blockSize is returned unchanged,
            // e.g. Digit2Str(42, 4) gives "0042".
            string retVal = System.Convert.ToString(digit);
            while (retVal.Length < blockSize)
            {
                retVal = "0" + retVal;
            }
            return retVal;
        }
        /// <summary>
        /// Округляет очередь цифр числа до грандицы в заданной позиции точки
        /// </summary>
        /// <param name="digits">Очередь цифр числа</param>
        /// <param name="inDotPosition">Позиция точки</param>
        /// <param name="outDotPosition">Позиция точки после округления</param>
        /// <returns></returns>
        public static ulong[] Round(ulong[] digits, int inDotPosition, out int outDotPosition)
        {
            int inDotRestLen = 2;
            // Number of whole blocks covered by the dot position, e.g. inDotPosition 27 with
            // BaseLength 8 gives 3.
            int trimEndCount = System.Convert.ToInt32(Math.Truncate(((double)inDotPosition) / BaseLength));
            // Nothing is dropped when at most two blocks lie behind the dot, or when the dot lies
            // beyond the stored digits.
            if (trimEndCount <= inDotRestLen || digits.Length * BaseLength < inDotPosition)
            {
                outDotPosition = inDotPosition;
                return digits;
            }

            // Keeps inDotRestLen blocks behind the dot and drops the rest, e.g. 3 blocks behind
            // the dot drop 1.
            int offSet = trimEndCount - inDotRestLen;
            
            ulong[] rounded = new ulong[digits.Length-offSet];

            ulong carry = 0;
            for (int i = 0; i < rounded.Length; i++)
            {
                ulong currDigit = digits[i+offSet];
                ulong finalDigit=currDigit;
                if (i == 0)
                {
                    // Only the lowest kept block is rounded, and only at its last decimal digit:
                    // 12345675 becomes 12345680.
                    if (currDigit % 10 >= 5)
                    {
                        finalDigit = currDigit + (10 - currDigit % 10);
                    }
                }
                else
                {
                    // Higher blocks only absorb the carry from the block below; the carry is
                    // cleared once it is used.
                    finalDigit = currDigit + carry;
                    carry = 0;
                }

                if (finalDigit >= IntegerOperationsHelper.BaseValue)
                {
                    // On reaching BaseValue the block becomes zero, and 1 is passed up as the carry.
                    carry = 1;
                    finalDigit = 0;
                }
                rounded[i] = finalDigit;
            }
            // A carry out of the top block becomes a new top block.
            if (carry > 0)
            {
                Array.Resize(ref rounded, rounded.Length + 1);
                rounded[rounded.Length - 1] = carry;
            }
            // The dot moves left by the dropped digits, e.g. 27 - 1*8 = 19.
            outDotPosition=inDotPosition-offSet*BaseLength;
            return rounded;
        }



        /// <summary>
        /// Перераспределяет цифры числа по новому количеству в блоке
        /// </summary>
        /// <param name="a"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static ulong[] ReSepparateDigits(ulong[] a, uint size)
        {
            // The input is already in BaseLength blocks, so the same array is returned rather than
            // a copy.
            if (size == IntegerOperationsHelper.BaseLength)
            {
                return a;
            }
            string s = string.Empty;

            // The top block is written without padding so the string has no leading zeros; lower
            // blocks are padded to BaseLength digits.
            s += System.Convert.ToString(a[a.Length - 1]);

            for (int i = a.Length - 2; i >= 0; i--)
            {
                String block = System.Convert.ToString(a[i]);
                for (int offSet = 0; offSet < IntegerOperationsHelper.BaseLength - block.Length; offSet++)
                {
                    s += '0';
                }
                s += block;
            }

            List<ulong> retVal = new List<ulong>();

            string group = string.Empty;

            // Cuts the string from the right into groups of size digits; the leftmost group may be
            // shorter.
            for (int i = s.Length - 1; i >= 0; i--)
            {
                group = s[i] + group;

                if (group.Length == size || i == 0)
                {
                    ulong digit = System.Convert.ToUInt64(group);
                    retVal.Add(digit);
                    group = string.Empty;
                }
            }
            // Groups were collected least significant first, the order of the input.
            return retVal.ToArray();
        }




        #endregion

        #region Вычисления над меньшями размерностями (цифры разряда)
        /// <summary>
        /// Суммирует два числа заданнные массивом цифр
        /// </summary>
        /// <param name="a">Массив цифр первой суммы</param>
        /// <param name="b">Массив цифр второй суммы</param>
        /// <returns></returns>
        public static ulong[] SummDigits(ulong[] a, ulong[] b)
        {
            // The carry is at most 1, because two blocks below 10^8 plus a carry add to less than
            // 2*10^8.
            ulong carry = 0;

            int length = Math.Max(a.Length, b.Length);

            List<ulong> sum = new List<ulong>();

            for (int i = 0; i < length; i++)
            {
        
                ulong d1 = 0;
                ulong d2 = 0;

                if (i < a.Length)
                {
                    d1 = a[i];
                }
                if (i < b.Length)
                {
                    d2 = b[i];
                }

                ulong dg = d1 + d2 + carry;

                carry = dg / IntegerOperationsHelper.BaseValue;

                dg = dg % IntegerOperationsHelper.BaseValue;

                sum.Add(dg);

            }

            // A final carry adds one more block, e.g. [99999999] + [1] gives [0, 1].
            if (carry > 0)
            {
                sum.Add(carry);
            }

            return sum.ToArray();
        }

        /// <summary>
        /// Отбрасывает незначащие нули в начале итогового числа 
        /// </summary>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static ulong[] TrimStart0(ulong[] digits)
        {
            List<ulong> retDigits = new List<ulong>();

            bool streamStarts = false;
            // Scans from index 0, the least significant block, so it removes low zero blocks, not
            // high ones; all zeros give an empty array.
            foreach (ulong d in digits)
            {
                if (d != 0 || streamStarts)
                {
                    retDigits.Add(d);
                    streamStarts = true;
                }
            }
            return retDigits.ToArray();
        }

        /// <summary>
        /// Отбрасывает незначащие нули в конце итогового числа 
        /// </summary>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static ulong[] TrimEnd0(ulong[] digits)
        {
            List<ulong> retDigits = new List<ulong>();

            bool streamStarts = false;

            // Scans from the most significant end, so only high zero blocks are dropped; all zeros
            // give [0].
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                ulong d = digits[i];
                if (d != 0 || streamStarts)
                {
                    retDigits.Add(d);
                    streamStarts = true;
                }
            }

            if (retDigits.Count == 0)
            {
                return new ulong[1] { 0 };
            }
            retDigits.Reverse();
            return retDigits.ToArray();
        }

        /// <summary>
        /// Разность двух чисел заданнные массивом цифр (первое больше второго)
        /// </summary>
        /// <param name="a">Массив цифр первого числа</param>
        /// <param name="b">Массив цифр второго числа</param>
        /// <returns></returns>
        public static ulong[] DiffDigits(ulong[] a, ulong[] b)
        {
            // Signed so a negative intermediate shows that a borrow is needed.
            long borrow = 0;

            int length = Math.Max(a.Length, b.Length);

            List<ulong> difference = new List<ulong>();

            // Expects a >= b; a borrow left after the last block is dropped. High zero blocks are
            // kept in the result.
            for (int i = 0; i < length; i++)
            {

                long d1 = 0;
                long d2 = 0;

                if (i < a.Length)
                {
                    d1 = System.Convert.ToInt64(a[i]);
                }
                if (i < b.Length)
                {
                    d2 = System.Convert.ToInt64(b[i]);
                }

                long dg = d1 - d2 - borrow;
                if (dg < 0)
                {
                    dg += System.Convert.ToInt64(IntegerOperationsHelper.BaseValue);
                    borrow = 1;
                }
                else
                {
                    borrow = 0;
                }
                difference.Add(System.Convert.ToUInt64(dg));
            }
            return difference.ToArray();
        }




        #region Умножение и Возведение в степень


        /// <summary>
        /// Перемножает два числа заданнные массивом цифр
        /// </summary>
        /// <param name="a">Массив цифр первого числа</param>
        /// <param name="b">Массив цифр второго числа</param>
        /// <returns></returns>
        public static ulong[] MultDigits(ulong[] a, ulong[] b)
        {
            // Schoolbook multiplication; every partial product a[i]*b[j] goes into block i+j, and
            // its carry moves upward.
            ulong product=0;
            int position=0;

            List<ulong> resultDigits=new List<ulong>();
            
            resultDigits.Add(0);

            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                {
                    position = i + j;
                    // Two blocks below 10^8 multiply to below 10^16, so the product and the added
                    // block fit in a ulong.
                    product = a[i] * b[j];
                    if (product == 0)
                    {
                        // A zero product appends a zero block instead of writing at position, so
                        // the list can grow past the true length; TrimEnd0 removes the extra high
                        // zeros.
                        resultDigits.Add(0);
                        continue;
                    }

                    do
                    {
                        if (position < resultDigits.Count)
                        {
                            product += resultDigits[position];
                        }
                        ulong curDigit = product % IntegerOperationsHelper.BaseValue;
                        // Fills any gap up to position before the indexed write.
                        while (resultDigits.Count <= position)
                        {
                            resultDigits.Add(curDigit);
                        }
                        resultDigits[position] = curDigit;
                        product = product / BaseValue;
                        position++;
                    }
                    while (product>0);

                }
            }

            // High zero blocks are removed, so a zero product is returned as [0].
            return TrimEnd0(resultDigits.ToArray());

        }

        /// <summary>
        /// Умножает число на размер базового представления в степени
        /// </summary>
        /// <param name="a">Число</param>
        /// <param name="X">степень</param>
        /// <returns></returns>
        public static ulong[] Pow10X(ulong[] a, int X)
        {
            
            // Despite the name, X counts decimal zeros appended, not blocks: [5] with X 3 gives
            // [5000].
            if (X == 0)
            {
                return a;
            }

            // An empty or null input is treated as zero and returns a single zero block.
            if (a == null || a.Length == 0)
            {
                return new ulong[1];
            }
            //В строку 

            //смотрим длины всех цифр кроем первой и если нужно дополняем их нулями
            //на одно значение 
            //результат помещаем в одну строку

            string mStr = string.Empty;

            mStr += System.Convert.ToString(a[a.Length - 1]);

            for (int i = a.Length-2; i >=0; i--)
            {
                String block = System.Convert.ToString(a[i]);
                for (int offSet = 0; offSet < IntegerOperationsHelper.BaseLength - block.Length; offSet++)
                {
                    mStr += '0';
                }
                mStr += block;
            }

            for (int i = 0; i < X; i++)
            {
                mStr += "0";
            }

            //Получим количество блоков

            int blocksCount = mStr.Length / IntegerOperationsHelper.BaseLength;
            if (mStr.Length % IntegerOperationsHelper.BaseLength != 0)
            {
                blocksCount++;
            }

            ulong[] retVal = new ulong[blocksCount];

            // Cuts the digit string from the right into BaseLength pieces; the last, leftmost piece
            // may be shorter, which is why startIndex is clamped to 0.
            int startIndex = mStr.Length - IntegerOperationsHelper.BaseLength;
            int finalIndex = mStr.Length;


            for (int i = 0; i < blocksCount; i++)
            {
                if (startIndex < 0)
                {
                    startIndex = 0;
                }
                string curr = string.Empty;
                for (int j = 0; j < finalIndex - startIndex; j++)
                {
                    curr += mStr[startIndex + j];
                }
                retVal[i] = System.Convert.ToUInt64(curr);
                finalIndex = startIndex;
                startIndex = finalIndex - IntegerOperationsHelper.BaseLength;
            } 
            return retVal;
        }



        /// <summary>
        /// Сравнивает два числа заданнные массивом цифр
        /// 1  если a>b
        /// 0  если a==b
        /// -1 если a<b
        /// </summary>
        /// <param name="a">Массив цифр первого числа</param>
        /// <param name="b">Массив цифр второго числа</param>
        /// <returns></returns>
        private static int Compare(ulong[] a, ulong[] b)
        {
            // Relies on inputs with no high zero blocks; otherwise a longer array compares as
            // larger whatever its value.
            if (a.Length > b.Length)
            {
                return 1;
            }
            if (a.Length < b.Length)
            {
                return -1;
            }
            for (int i = a.Length - 1; i >= 0; i--)
            {
                ulong x1 = a[i];
                ulong x2 = b[i];

                if (x1 < x2)
                {
                    return -1;
                }
                if (x1 > x2)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Правило базового деления целых чисел без остатка
        /// </summary>
        /// <param name="a">Массив цифр делемого</param>
        /// <param name="b">Массив цифр делителя</param>
        /// <param name="rest">Остаток от деления</param>
        /// <returns></returns>
        public static ulong[] DivDigits(ulong[] a, ulong[] b, out ulong[] rest)
        {
            // The running remainder starts as the top b.Length-1 blocks of a, so a must have at
            // least as many blocks as b.
            ulong[] remainder = new ulong[b.Length - 1];
            for (int pos = 0; pos < (b.Length - 1); pos++)
            {
                remainder[pos] = a[a.Length - b.Length + 1 + pos];
            }

            ulong low = 0;
            ulong high = 0;
            ulong middle = 0;
            ulong quotientDigit = 0;

            ulong[] product = null;
            
            List<ulong> resultDigits = new List<ulong>();


            // Long division: each step brings down one block of a and finds one quotient block.
            for (int k = a.Length - b.Length + 1; k > 0; k--)
            {
                //стек цифр делимого
                List<ulong> dividendDigits = new List<ulong>();
                dividendDigits.Add(a[k - 1]);
                for (int q = 1; q < (remainder.Length + 1); q++)
                {
                    dividendDigits.Add(remainder[q - 1]);
                }
                remainder = dividendDigits.ToArray();

                //отбрасывание незначащих нулей в стеке цифр делимого
                remainder = IntegerOperationsHelper.TrimEnd0(remainder);
               
                //перемножения с цифрами делимого для определения наименьшой цифры
                //наибольшая цифра позиции

                high = IntegerOperationsHelper.BaseValue - 1;
                //начало цифры уменьшаемого
                low = 0;
                // Binary search over 0..BaseValue-1 for the largest middle with b*middle <= remainder;
                // if middle becomes 0 while high is 0, high - 1 wraps around in ulong.
                while (high >= low)
                {
                    middle = (high + low) / 2;
                    product = MultDigits(b, new ulong[1] { middle });
                    switch (Compare(remainder, product))
                    {
                        case -1:
                            high = middle - 1;
                            break;
                        default:
                            low = middle + 1;
                            quotientDigit = middle;
                            break;
                    }
                }

                product = MultDigits(b, new ulong[1] { quotientDigit });
                remainder = DiffDigits(remainder, product);
                // A leading zero quotient block from the first step is skipped so the quotient has
                // no high zero.
                if (k != a.Length - b.Length + 1 || quotientDigit != 0)
                {
                    resultDigits.Add(quotientDigit);
                }
            }
            rest = remainder;
            resultDigits.Reverse();
            return resultDigits.ToArray();
        }
        #endregion


        #endregion

        #region Расчёт общей разрядности

        /// <summary>
        /// Посчитать сколько всего знаков в данном числе после округления
        /// </summary>
        /// <param name="a">Число</param>
        /// <returns></returns>
        public static int CalcDigitsCount(ulong[] a)
        {
            
            int count = 0;
            for (int i = 0; i < a.Length; i++)
            {
                if (i == a.Length - 1)
                {
                    count += System.Convert.ToString(a[i]).Length; 
                }
                else
                {
                    count += IntegerOperationsHelper.BaseLength;
                }
            }
            return count;
        }



        #endregion





    }
}
