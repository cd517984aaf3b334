/*
 * Computes registration codes by running a short reverse Polish program over each character of a
 * name, feeding each result in as the key for the next character. ParseSingleInt evaluates the
 * token list on a stack for one character, and ParseRNP chains it across the name, then keeps the
 * low 16 bits and pads them to five digits.
 */
using System;
using System.Collections.Generic;

namespace Lines {
    /// <summary>
    /// Zahvat od strane RPN kalkulatora za obradu registracije.
    /// </summary>
    class RPN {
        /// <summary>
        /// Tokens of the program, set once in the constructor and reused by every evaluation; the
        /// stack is cleared at the start of each evaluation.
        /// </summary>
        string[] rpns;
        Stack<int> stack = new Stack<int>();
        
        /// <summary>
        /// Inicializuje RPN kalkulator za obradu registracje.
        /// </summary>
        internal RPN() {
            // Computes ((c + 13) * 3) * (key - 5); for c = 65 and key = 0 that is 78 * 3 * -5 =
            // -1170. The index i is not used by this program.
            string cd = "c 13 + 3 * key 5 - *";
            rpns = cd.Split(' ');
            // Evaluating once on zeros throws at construction if the token list is malformed; the
            // result is discarded.
            ParseSingleInt(0, 0, 0);
        }
        
        /// <summary>
        /// Konvertuje int u bool.
        /// </summary>
        /// <param name="num">Num.</param>
        /// <returns>B.</returns>
        bool parseBool(int num) {
            // Zero and negative numbers are false, positive ones true.
            if (num <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Konvertuje bool u int.
        /// </summary>
        /// <param name="val">Val.</param>
        /// <returns>I.</returns>
        int parseInt(bool val) {
            if (val == false) {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Konvertuje 16 bitni ključ u 16 bitni broj.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>Broj.</returns>
        ushort convertKey(int key) {
            // Keeps only the low 16 bits, so -1170 becomes 65536 - 1170 = 64366.
            ushort val = (ushort)key;
            return val;
        }
        
        /// <summary>
        /// Konvertuje 16 bitni ključ u 5 karakterni string.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>String.</returns>
        string finalKey(ushort key) {
            string k = key.ToString();
            // A ushort has at most five digits (65535), so the pad length is never negative; 42
            // becomes 00042.
            string s = new string('0', 5 - k.Length);
            return s + k;
        }

        /// <summary>
        /// Zahvat od strane RPN kalkulatora za obradu svakog karaktera registracije.
        /// </summary>
        /// <param name="c">Karakter.</param>
        /// <param name="i">Indeks.</param>
        /// <param name="key">Ključ.</param>
        /// <returns></returns>
        internal int ParseSingleChar(char c, int i, int key) {
            // Passes the character's UTF-16 code unit as c.
            return ParseSingleInt((ushort)c, i, key);    
        }
        
        /// <summary>
        /// Zahvat od strane RPN kalkulatora za obradu svakog karaktera registracije.
        /// </summary>
        /// <param name="c">Karakter.</param>
        /// <param name="i">Indeks.</param>
        /// <param name="key">Ključ.</param>
        /// <returns></returns>
        internal int ParseSingleInt(ushort c, int i, int key) {            
            // Leftovers from a previous call would break the final one-value check.
            stack.Clear();

            for (int j = 0; j < rpns.Length; j++) {
                switch (rpns[j]) {
                    case "i":
                        stack.Push(i);
                        break;
                    case "c":
                        stack.Push(c);
                        break;
                    case "key":
                        stack.Push(key);
                        break;
                    case "&&":
                        stack.Push(parseInt(parseBool(stack.Pop()) && parseBool(stack.Pop())));
                        break;
                    case "||":
                        stack.Push(parseInt(parseBool(stack.Pop()) || parseBool(stack.Pop())));
                        break;
                    case "!":
                        stack.Push(parseInt(!parseBool(stack.Pop())));
                        break;
                    case "==":
                        stack.Push(parseInt(stack.Pop() == stack.Pop()));
                        break;
                    case ">=":
                        {
                            // For order-sensitive operators the top of the stack is the right
                            // operand: tokens 7 2 - give 5.
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(parseInt(a >= b));
                            break;
                        }
                    case ">":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(parseInt(a > b));
                            break;
                        }
                    case "<=":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(parseInt(a <= b));
                            break;
                        }
                    case "<":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(parseInt(a < b));
                            break;
                        }
                    case "<<":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(a << b);
                            break;
                        }
                    case ">>":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(a >> b);
                            break;
                        }
                    case "~":
                        stack.Push(~stack.Pop());
                        break;
                    case "&":
                        stack.Push(stack.Pop() & stack.Pop());
                        break;
                    case "|":
                        stack.Push(stack.Pop() | stack.Pop());
                        break;
                    case "+":
                        // Addition, multiplication, & and | pop in either order since the result
                        // is the same.
                        stack.Push(stack.Pop() + stack.Pop());
                        break;
                    case "-":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(a - b);
                            break;
                        }
                    case "*":
                        stack.Push(stack.Pop() * stack.Pop());
                        break;
                    case "/":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(a / b);
                            break;
                        }
                    case "%":
                        {
                            int b = stack.Pop();
                            int a = stack.Pop();
                            stack.Push(a % b);
                            break;
                        }
                    default:
                        // Any other token must be an integer literal with an optional leading
                        // minus; anything else throws. A lone - does not reach here because it
                        // matches the subtraction case.
                        int st = rpns[j][0] == '-' ? 1 : 0;
                        for (int k = st; k < rpns[j].Length; k++) {
                            if (rpns[j][k] < '0' || rpns[j][k] > '9') {
                                throw new Exception();
                            }
                        }
                        stack.Push(int.Parse(rpns[j]));
                        break;
                }
            }
            // A well-formed program leaves exactly one value, the result.
            if (stack.Count != 1) {
                throw new Exception();
            }
            return stack.Pop();
        }

        /// <summary>
        /// Zahvat od strane RPN kalkulatora za obradu celokupne registracije.
        /// </summary>
        /// <param name="cdui">Karakter.</param>
        /// <returns></returns>
        internal string ParseRNP(string cdui) {
            int cd = 0;
            // Names up to ten characters use every character; longer ones use only the first five
            // and last five, each with its own index, so only those ten affect the code. An empty
            // name leaves 0 and gives 00000.
            if (cdui.Length <= 10) {
                for (int i = 0; i < cdui.Length; i++) {
                    // Each result becomes the key for the next character: for AB, A gives -1170,
                    // then B (66) gives 79 * 3 * (-1175) = -278475.
                    cd = ParseSingleChar(cdui[i], i, cd);
                }
            } else {
                for (int i = 0; i < 5; i++) {
                    cd = ParseSingleChar(cdui[i], i, cd);
                }
                for (int i = cdui.Length - 5; i < cdui.Length; i++) {
                    cd = ParseSingleChar(cdui[i], i, cd);
                }
            }
            // -278475 + 5 * 65536 = 49205, so AB yields 49205.
            return finalKey(convertKey(cd));
        }
    }
}
