using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Helpers
{
    /// <summary>
    /// Arithmetic on non-negative integers stored as ulong arrays, least significant block first,
    /// each block holding lenOsn decimal digits below BaseValue.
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
        public static int lenOsn=8;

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
        /// <param name="digist">Очередь цифр числа</param>
        /// <param name="inDotposition">Позиция точки</param>
        /// <param name="outDotpostion">Позиция точки после округления</param>
        /// <returns></returns>
        public static ulong[] Round(ulong[] digist, int inDotposition, out int outDotpostion)
        {
            int inDotRestLen = 2;
            // Number of whole blocks covered by the dot position, e.g. inDotposition 27 with
            // lenOsn 8 gives 3.
            int trimEndCount = System.Convert.ToInt32(Math.Truncate(((double)inDotposition) / lenOsn));
            // Nothing is dropped when at most two blocks lie behind the dot, or when the dot lies
            // beyond the stored digits.
            if (trimEndCount <= inDotRestLen || digist.Length * lenOsn < inDotposition)
            {
                outDotpostion = inDotposition;
                return digist;
            }

            // Keeps inDotRestLen blocks behind the dot and drops the rest, e.g. 3 blocks behind
            // the dot drop 1.
            int offSet = trimEndCount - inDotRestLen;
            
            ulong[] newSumm = new ulong[digist.Length-offSet];

            ulong bitOverLoad = 0;
            for (int i = 0; i < newSumm.Length; i++)
            {
                ulong currDigit = digist[i+offSet];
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
                    finalDigit = currDigit + bitOverLoad;
                    bitOverLoad = 0;
                }

                if (finalDigit >= IntegerOperationsHelper.BaseValue)
                {
                    // On reaching BaseValue the block becomes zero, and 1 is passed up as the carry.
                    bitOverLoad = 1;
                    finalDigit = 0;
                }
                newSumm[i] = finalDigit;
            }
            // A carry out of the top block becomes a new top block.
            if (bitOverLoad > 0)
            {
                Array.Resize(ref newSumm, newSumm.Length + 1);
                newSumm[newSumm.Length - 1] = bitOverLoad;
            }
            // The dot moves left by the dropped digits, e.g. 27 - 1*8 = 19.
            outDotpostion=inDotposition-offSet*lenOsn;
            return newSumm;
        }



        /// <summary>
        /// Перераспределяет цифры числа по новому количеству в блоке
        /// </summary>
        /// <param name="a"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static ulong[] ReSepparateDigits(ulong[] a, uint size)
        {
            // The input is already in lenOsn blocks, so the same array is returned rather than a
            // copy.
            if (size == IntegerOperationsHelper.lenOsn)
            {
                return a;
            }
            string s = string.Empty;

            // The top block is written without padding so the string has no leading zeros; lower
            // blocks are padded to lenOsn digits.
            s += System.Convert.ToString(a[a.Length - 1]);

            for (int i = a.Length - 2; i >= 0; i--)
            {
                String sss = System.Convert.ToString(a[i]);
                for (int offSet = 0; offSet < IntegerOperationsHelper.lenOsn - sss.Length; offSet++)
                {
                    s += '0';
                }
                s += sss;
            }

            List<ulong> retVal = new List<ulong>();

            string sk = string.Empty;

            // Cuts the string from the right into groups of size digits; the leftmost group may be
            // shorter.
            for (int i = s.Length - 1; i >= 0; i--)
            {
                sk = s[i] + sk;

                if (sk.Length == size || i == 0)
                {
                    ulong digit = System.Convert.ToUInt64(sk);
                    retVal.Add(digit);
                    sk = string.Empty;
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
            ulong bitOverLoad = 0;

            int lenSumm = Math.Max(a.Length, b.Length);

            List<ulong> newSumm = new List<ulong>();

            for (int i = 0; i < lenSumm; i++)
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

                ulong dg = d1 + d2 + bitOverLoad;

                bitOverLoad = dg / IntegerOperationsHelper.BaseValue;

                dg = dg % IntegerOperationsHelper.BaseValue;

                newSumm.Add(dg);

            }

            // A final carry adds one more block, e.g. [99999999] + [1] gives [0, 1].
            if (bitOverLoad > 0)
            {
                newSumm.Add(bitOverLoad);
            }

            return newSumm.ToArray();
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
            long bitOverLoad = 0;

            int lenSumm = Math.Max(a.Length, b.Length);

            List<ulong> newSumm = new List<ulong>();

            // Expects a >= b; a borrow left after the last block is dropped. High zero blocks are
            // kept in the result.
            for (int i = 0; i < lenSumm; i++)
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

                long dg = d1 - d2 - bitOverLoad;
                if (dg < 0)
                {
                    dg += System.Convert.ToInt64(IntegerOperationsHelper.BaseValue);
                    bitOverLoad = 1;
                }
                else
                {
                    bitOverLoad = 0;
                }
                newSumm.Add(System.Convert.ToUInt64(dg));
            }
            return newSumm.ToArray();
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
            ulong res=0;
            int step=0;

            List<ulong> resultDigits=new List<ulong>();
            
            resultDigits.Add(0);

            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                {
                    step = i + j;
                    // Two blocks below 10^8 multiply to below 10^16, so the product and the added
                    // block fit in a ulong.
                    res = a[i] * b[j];
                    if (res == 0)
                    {
                        // A zero product appends a zero block instead of writing at step, so the
                        // list can grow past the true length; TrimEnd0 removes the extra high
                        // zeros.
                        resultDigits.Add(0);
                        continue;
                    }

                    do
                    {
                        if (step < resultDigits.Count)
                        {
                            res += resultDigits[step];
                        }
                        ulong curDigit = res % IntegerOperationsHelper.BaseValue;
                        // Fills any gap up to step before the indexed write.
                        while (resultDigits.Count <= step)
                        {
                            resultDigits.Add(curDigit);
                        }
                        resultDigits[step] = curDigit;
                        res = res / BaseValue;
                        step++;
                    }
                    while (res>0);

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
                String size = System.Convert.ToString(a[i]);
                for (int offSet = 0; offSet < IntegerOperationsHelper.lenOsn - size.Length; offSet++)
                {
                    mStr += '0';
                }
                mStr += size;
            }

            for (int i = 0; i < X; i++)
            {
                mStr += "0";
            }

            //Получим количество блоков

            int blocksCount = mStr.Length / IntegerOperationsHelper.lenOsn;
            if (mStr.Length % IntegerOperationsHelper.lenOsn != 0)
            {
                blocksCount++;
            }

            ulong[] retVal = new ulong[blocksCount];

            // Cuts the digit string from the right into lenOsn pieces; the last, leftmost piece
            // may be shorter, which is why startIndex is clamped to 0.
            int startIndex = mStr.Length - IntegerOperationsHelper.lenOsn;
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
                startIndex = finalIndex - IntegerOperationsHelper.lenOsn;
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
                ulong x1 = 0;
                ulong x2 = 0;
                x1 = a[i];
                x2 = b[i];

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
            // The running remainder d starts as the top b.Length-1 blocks of a, so a must have at
            // least as many blocks as b.
            ulong[] d = new ulong[b.Length - 1];
            for (int pos = 0; pos < (b.Length - 1); pos++)
            {
                d[pos] = a[a.Length - b.Length + 1 + pos];
            }

            ulong j = 0;
            ulong i = 0;
            ulong g = 0;
            ulong dg = 0;

            ulong[] T = null;
            
            List<ulong> resultDigits = new List<ulong>();


            // Long division: each step brings down one block of a and finds one quotient block.
            for (int k = a.Length - b.Length + 1; k > 0; k--)
            {
                //стек цифр делимого
                List<ulong> dl = new List<ulong>();
                dl.Add(a[k - 1]);
                for (int q = 1; q < (d.Length + 1); q++)
                {
                    dl.Add(d[q - 1]);
                }
                d = dl.ToArray();

                //отбрасывание незначащих нулей в стеке цифр делимого
                d = IntegerOperationsHelper.TrimEnd0(d);
               
                //перемножения с цифрами делимого для определения наименьшой цифры
                //наибольшая цифра позиции

                i = IntegerOperationsHelper.BaseValue - 1;
                //начало цифры уменьшаемого
                j = 0;
                // Binary search over 0..BaseValue-1 for the largest g with b*g <= d; if g becomes
                // 0 while i is 0, i - 1 wraps around in ulong.
                while (i >= j)
                {
                    g = (i + j) / 2;
                    T = MultDigits(b, new ulong[1] { g });
                    switch (Compare(d, T))
                    {
                        case -1:
                            i = g - 1;
                            break;
                        default:
                            j = g + 1;
                            dg = g;
                            break;
                    }
                }

                T = MultDigits(b, new ulong[1] { dg });
                d = DiffDigits(d, T);
                // A leading zero quotient block from the first step is skipped so the quotient has
                // no high zero.
                if (k != a.Length - b.Length + 1 || dg != 0)
                {
                    resultDigits.Add(dg);
                }
            }
            rest = d;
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
                    count += IntegerOperationsHelper.lenOsn;
                }
            }
            return count;
        }



        #endregion





    }
}
