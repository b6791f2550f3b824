using System;

namespace aldenor.Tools{
public class CL_aldenorString {
    /// <summary>
    /// Funktion	: DefLines  
    /// pramae strText:置換対象文字列
    /// 説明	:引数に渡された
    ///  置換文字 ("|") をもとに、"\n"(改行)にさしかえます 
    /// </summary>
    public static String DefLines( String strText){
        return strText.Replace("|", "\n");
    }

    public static String DefLinesCrLf(String strText) {
        return strText.Replace( "|", "\r\n");
    }

    public static String DefLinesRevers(String strText) {
        // CR is removed after LF becomes '|', so "a\r\nb" turns into "a|b".
        return strText.Replace("\n","|").Replace("\r", "");
    }
    public static String DefLinesBlank( String strText){
        return strText.Replace( '|', ' ');
    }

    /// <summary>
    /// Function    : Get_Line
    /// Explanation : 引数に渡された文字列の最初の「\n」迄の文字列を返します。
    ///               又、引数に渡された文字列の「\n」迄を削除し、それ以降の文字列にします。
    /// parameter   : ref strText   文字列
    /// return      : 切り出した文字列、空文字列の場合はnull
    /// </summary>
    public static String GetLine(ref String strText) {
        // An empty input returns null, not "", which lets callers loop until null.
        if (strText.Length == 0) {
            return null;
        }
        int i;
        i = strText.IndexOf('\n');
        int srLen = strText.Length;
        String strTemp = null;
        if (i >= 0) {
            strTemp = strText.Substring(0, i);
            // Drops the line and its '\n'. A trailing '\r' from CRLF text stays on the returned
            // line.
            strText = strText.Remove(0, i + 1);
        }else{
            strTemp = strText;
            // A last line with no '\n' is returned whole and empties the text, so the next call
            // gives null.
            strText = "";
        }
        return( strTemp);
    }

    /// <summary>
    /// String の指定行を返します。
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="nLineNo">行番号</param>
    /// <returns>strTextのnLineNo行目の戻り値</returns>
    public static string GetLine(string strText, int nLineNo) {
        if (strText.Length == 0) {  // 空白の場合は、空白を返す。
            return string.Empty;
        }
        // Lines are split on '|' here, not '\n', and numbering is 1-based. Out of range gives "".
        string[] sp = strText.Split( '|');
        if (nLineNo < 1 || nLineNo > sp.Length) {
            return (string.Empty);
        }

        return sp[nLineNo - 1];
    }

    /// <summary>
    /// Function    : Get_Line
    /// Explanation : 引数に渡された文字列の最初の「\n」迄の文字列を返します。
    ///               又、引数に渡された文字列の「\n」迄を削除し、それ以降の文字列にします。
    /// parameter   : 
    ///   ref strText   文字列
    ///   nCount        PadLeftで指定する文字数
    /// </summary>
    public static String GetLine_PadLeft( ref string strText, int nCount) {
        String strTemp = GetLine( ref strText);
        // Once the text is used up, a single space is padded, so the width stays nCount.
        if( strTemp == null) {
            strTemp = " ";
        }
        strTemp = strTemp.PadLeft( nCount);
        return( strTemp);
    }
    /// <summary>
    /// 文字列をPadRightまたは切り出しして、指定サイズにする
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="nLength"></param>
    /// <returns></returns>
    public static String SetLineConstLength( string strText, int nLength) {
        // NULs become spaces before the width is fixed, so fixed-size buffer text pads evenly.
        String strTemp = strText.Replace( '\0', ' ');
        // Longer text is cut to nLength, shorter text is padded. Both "abcdef",4 and "ab",4 give 4
        // characters.
        if( strTemp.Length > nLength) {
            strTemp = strTemp.Substring( 0, nLength);
        }
        strTemp = strTemp.PadRight( nLength);
        return( strTemp);
    }

    /// <summary>
    /// 数値のみの文字列かどうかを判定する
    /// 数値と空白は OK、それ以外は NGにする。
    /// </summary>
    public static bool IsNumber( String csText) {
        for( int i = 0; i < csText.Length; ++i) {
            // Char.IsNumber also accepts non-ASCII digits and numeric symbols, and whitespace is
            // allowed anywhere. An empty or all-space string counts as a number.
            if( !Char.IsNumber( csText[i]) && !Char.IsWhiteSpace( csText[i])) {
                return( false);
            }
        }
        return( true);
    }
    /// <summary>
    /// Natural Sort Comparison
    /// </summary>
    public enum eNaturalSort_Mode {
        NATSORT_CMP_STRING_NOCASE = 1,      // 文字列Compare（Long）大文字小文字を区別しない
        NATSORT_CMP_STRING = 2,             // 文字列Compare（Long）
        NATSORT_CMP_CHAR_NOCASE = 3,        // 文字Compare（短い）大文字小文字を区別しない
        NATSORT_CMP_CHAR = 4,               // 文字Compare（Short）
    };

    /// <summary>
    /// Natural Sort Comparison
    /// </summary>
    /// <param name="s1">String 1</param>
    /// <param name="s2">String 2</param>
    /// <param name="eSortMode">並べ替えモード</param>
    /// <param name="bSortWithNegative">負数の存在</param>
    /// <param name="bSortWithSpecialChars">特殊文字の存在</param>
    /// <returns>-1, 0, 1</returns>
    public static int NaturalCompare(
        string s1,
        string s2,
        eNaturalSort_Mode eSortMode = eNaturalSort_Mode.NATSORT_CMP_CHAR_NOCASE,
        bool bSortWithNegative = true,
        bool bSortWithSpecialChars = true) {
        // Primary Comparison Result
        int nCompResult = 0,
            L,
            R,
            nSSpaces1 = 0,
            nSSpaces2 = 0;

        // Sanity Checks
        // Same source
        if(s1 == s2)
            return 0;

        // Handle nulls, a null string is always lesser than a non-null string (or empty string)
        if(s1 == null)
            return -1;
        if(s2 == null)
            return 1;

        int Ls1 = s1.Length,
            Ls2 = s2.Length;

        // Handle if both are empty after null checks
        if(Ls1 == 0 && Ls2 == 0)
            return 0;

        // If length of s1 is '0' then s2 > s1 else vice versa
        if(Ls1 == 0)
            return -1;
        if(Ls2 == 0)
            return 1;

        bool bSignedS1 = false, bSignedS2 = false;
        if(bSortWithNegative) {
            // Detect '-', detect if it's a valid "signed char"
            // Minimum possible size of string with '-valid char at string[1]' is 2
            bSignedS1 = Ls1 > 1 && s1[0] == '-' && Char.IsDigit( s1[1]);
            bSignedS2 = Ls2 > 1 && s2[0] == '-' && Char.IsDigit( s2[1]);
        }

        // Tie-breaker result carried through the whole comparison
        int nSCCompResult = 0;

        do { // The Sorter VM
            bool bNum1, bNum2;

            if(bSortWithSpecialChars) {
                // Find number of Special Chars in s1
                int nSCCount1 = 0;

                // Quote and space characters are counted as a prefix, but the counter stops one
                // short of the end, so the last character is always left to compare even if it is
                // a quote.
                while(
                    " '\"".IndexOf( s1[nSSpaces1 + nSCCount1]) != -1 &&
                    (nSSpaces1 + nSCCount1) < Ls1 - 1
                    )
                    nSCCount1++;

                // Find number of Special Chars in s2
                int nSCCount2 = 0;
                while(
                    " '\"".IndexOf( s2[nSSpaces2 + nSCCount2]) != -1 &&
                    (nSSpaces2 + nSCCount2) < Ls2 - 1
                    )
                    nSCCount2++;

                // Detect Specific char Sort
                if(nSCCompResult == 0) {
                    // Only the first difference in quote/space prefix counts is kept as the
                    // tie-breaker. A string with more leading quote chars ends up greater, but
                    // only when nothing else differs.
                    nSCCompResult = nSCCount1 - nSCCount2;
                }

                // Compare specific chars for detecting lesser/greater
                if(nSCCompResult == 0) {
                    // When the counts are equal, the first unequal prefix character sets the
                    // tie-breaker instead.
                    if(nSCCount1 == nSCCount2) {
                        for(int i = 0; i < nSCCount1; i++) {
                            // Return if a point of inequality is found
                            int nComp = s1[nSSpaces1 + i].CompareTo( s2[nSSpaces2 + i]);
                            if(nComp != 0) {
                                nSCCompResult = nComp;

                                // Break from the loop
                                break;
                            }
                        }
                    }
                }

                // Skip above counted special chars
                nSSpaces1 += nSCCount1;
                nSSpaces2 += nSCCount2;
            }

            // Extract Character at Position Lpos(Position) in s1
            char c1 = s1[nSSpaces1];

            // Extract Character at Position Lpos(Position) in s2
            char c2 = s2[nSSpaces2];

            // At position 0 the leading '-' of a signed string counts as part of a number. The
            // non-bitwise '&' still gives a plain logical result here.
            bNum1 = Char.IsDigit( c1) || (nSSpaces1 == 0 & bSignedS1);
            bNum2 = Char.IsDigit( c2) || (nSSpaces2 == 0 & bSignedS2);

            // Char by Char Comparison if not both are numbers (numbers could be +/- signed)
            if(!(bNum1 && bNum2)) {
                // If only one side is numeric, the sign is compared as '0', so "-5" against "a"
                // compares '0' with 'a'.
                if(nSSpaces1 == 0 & bSignedS1)
                    c1 = '0';
                if(nSSpaces2 == 0 & bSignedS2)
                    c2 = '0';

                nCompResult = 0;
                // The culture modes build one-character strings for each comparison. The char
                // modes compare code units directly, and the NOCASE one lowers both first.
                switch(eSortMode) {
                    case eNaturalSort_Mode.NATSORT_CMP_STRING_NOCASE:
                        nCompResult = String.Compare( c1.ToString(), c2.ToString(), StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case eNaturalSort_Mode.NATSORT_CMP_STRING:
                        nCompResult = String.Compare( c1.ToString(), c2.ToString(), StringComparison.CurrentCulture);
                        break;
                    case eNaturalSort_Mode.NATSORT_CMP_CHAR_NOCASE:
                        nCompResult = Char.ToLower( c1).CompareTo( Char.ToLower( c2));
                        break;
                    case eNaturalSort_Mode.NATSORT_CMP_CHAR:
                        nCompResult = c1.CompareTo( c2);
                        break;
                }

                // Return if a point of inequality is found
                if(nCompResult != 0) {
                    return nCompResult;
                }

                // Set the Internal Magical 'Sentinel' value for determining the greater value in case of a tie
                if(eSortMode == eNaturalSort_Mode.NATSORT_CMP_STRING_NOCASE || eSortMode == eNaturalSort_Mode.NATSORT_CMP_STRING) {
                    if(nSCCompResult == 0 && c1 < c2)
                        nSCCompResult = -1;
                    if(nSCCompResult == 0 && c1 > c2)
                        nSCCompResult = 1;
                }
            } else { // if either are numbers
                // Extract the complete Number (remote position) from s1 to check the amount of nums to skip

                // increment current Local Position (g'pos) to find further numbers
                L = nSSpaces1 + 1;
                while(L < Ls1 && Char.IsDigit( s1[L]))
                    L++;

                // Decrement the 'initial' L value by 1 to make it points to the last-most number
                L--;

                // Extract the complete Number (remote position) from s2 to check the amount of nums to skip

                // increment current Local Position to find further numbers
                R = nSSpaces2 + 1;
                while(R < Ls2 && Char.IsDigit( s2[R]))
                    R++;

                // Decrement the 'initial' R value by 1 to make it points to the last-most number
                R--;

                // Save L and R positions in temporary variables
                int TL = L, TR = R;

                // Track nums to skip in each string
                int nZeroSkipCountInS1 = 0,
                    nZeroSkipCountInS2 = 0;

                // See if both are ascended in the same direction
                // i.e. both strings have number in +/- signs
                int nAscMulAdd = 1;

                // A multiplier of -1 flips digit order only when s1 starts with a leading minus
                // and either string is signed. Then "-12" sorts below "-7" because the larger
                // magnitude loses.
                if(bSortWithNegative)
                    nAscMulAdd = (nSSpaces1 == 0 && bSignedS1 | bSignedS2) ? -1 : 1;

                // Start while-loop comparison from last-most position from Right to Left
                int nLoopCompResult = 0;
                // Digits are walked right to left over the wider of the two runs, and a position
                // before a run's start reads as '0'. So "7" against "12" compares '7'/'2' then
                // '0'/'1', and the leftmost difference, the last one kept, decides: "7" < "12".
                do {
                    // Character Extraction from Right-to-Left using Remote location
                    // If Position is not valid, set a temporary char '0'

                    c1 = TL >= 0 ? s1[TL] : '0';
                    c2 = TR >= 0 ? s2[TR] : '0';

                    // If Position is not valid (i.e. It is a comparable '-'), set a static char '0'
                    if(TL < nSSpaces1 || c1 == '-') {
                        c1 = '0';
                    }
                    if(TR < nSSpaces2 || c2 == '-') {
                        c2 = '0';
                    }

                    // C Char Comparison
                    int nCharComp = c1.CompareTo( c2);

                    // Use the latest nonzero result
                    if(nCharComp != 0) {
                        nLoopCompResult = nCharComp;

                        // Consider the ascending order, can use -1 if the strings are descending order
                        if(bSortWithNegative)
                            nLoopCompResult = nLoopCompResult * nAscMulAdd;
                    }

                    // Detect and count number of '0' in s1
                    nZeroSkipCountInS1 = c1 == '0' ? (nZeroSkipCountInS1 + 1) : 0;

                    // Detect and count number of '0' in s2
                    nZeroSkipCountInS2 = c2 == '0' ? (nZeroSkipCountInS2 + 1) : 0;

                    // Decrement both L and R positions
                    TL = TL - 1;
                    TR = TR - 1;
                } while(TL >= nSSpaces1 || TR >= nSSpaces2);

                // Handle the descending order of both negative number strings if the comparator is 'more-negative'
                if(bSortWithNegative && nAscMulAdd == -1 && (bSignedS1 ^ bSignedS2)) {
                    // Directly predict descending here (i.e. bSignedS1 being true)
                    if(bSignedS1)
                        return -1;
                    else
                        return 1;
                }

                // Use final nonzero comparison if sure both are not all '0's from Right to Left
                if(nLoopCompResult != 0)
                    return nLoopCompResult;

                // see if any of the leftside numbers has more '0's, this needs a "loose" and an unbiased character comparison
                // choose which string has greater number of '0's
                if(nSCCompResult == 0 && (nZeroSkipCountInS1 > nZeroSkipCountInS2)) {
                    nSCCompResult = -1;
                }
                if(nSCCompResult == 0 && (nZeroSkipCountInS1 < nZeroSkipCountInS2)) {
                    nSCCompResult = 1;
                }

                // Continue further if both neither lesser nor greater (the case for numerics could be alphanumeric)

                // Update the Global counter
                nSSpaces1 = L; // Let; it is L instead of TL
                nSSpaces2 = R; // Let; it is R instead of TR
            }

            // Both cursors advance together, so the loop ends as soon as either string is used up.
            nSSpaces1++;
            nSSpaces2++;
        } while(nSSpaces1 < Ls1 && nSSpaces2 < Ls2);

        // If at the end of for loop all of characters are same, then go with the major length
        if(nSSpaces1 < Ls1)
            // If Ls2 reached its end but not for Ls1, the try to return s1 greater
            return 1;

        if(nSSpaces2 < Ls2)
            // If Ls1 reached its end but not for Ls2, the try to return s1 lesser
            return -1;

        // Fallback to the tie-breaker result so far
        return nSCCompResult;
    }


}
}
