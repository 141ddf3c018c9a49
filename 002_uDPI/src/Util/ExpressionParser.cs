using System;
using System.Linq;
using System.Collections.Generic;

namespace uDPI.Util
{
    public class ExpressionParser
    {
        #region Member Declaration
        private string _expression;
        #endregion

        #region Public Properties
        private List<string> _FeatureList;
        protected string[] _PrefixArray;
        public string[] PrefixArray
        {
            get { return _PrefixArray; }
        }
        public List<string> FeatureList
        {
            get { return _FeatureList; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ExpressionParser()
        {

        }
        /// <summary>
        /// Constructor with expression as contructor argument 
        /// </summary>
        /// <param name="expression"></param>
        public ExpressionParser(string expression)
        {
            this._expression = expression;
            //Parse the expression
            Parse();
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Method to parse the query in Polish Notation. It
        /// Identifies the query parameter by replacing the
        /// special character space and then remove the empty
        /// entries and put the parameters in string array 
        /// and revsers the array
        /// </summary>
        internal void Parse()
        {
            _FeatureList = new List<string>();

            _expression = _expression.Replace("(", " ( ");
            _expression = _expression.Replace(")", " ) ");

            //Split the query with valid special charecters
            string[] tokenArr = _expression.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            //Reverse the array
            Array.Reverse(tokenArr);

            //Create operator and operands stacks
            Stack<string> operatorStack = new Stack<string>();
            List<string> prefixCollection = new List<string>();

            foreach (string item in tokenArr)
            {
                //if the item is '(' then pop the item from opeartor 
                //stack until ')' encounter
                if (item == "(")
                {
                    while (operatorStack.Count > 0)
                    {
                        string token = operatorStack.Pop();
                        if (token == ")") break;
                        prefixCollection.Add(token);
                    }
                    continue;
                }
                switch (item)
                {

                    case ")":
                        {
                            operatorStack.Push(item);
                            break;
                        }
                    case "And":
                        {
                            //Check the precedence

                            while (operatorStack.Count > 0 && operatorStack.Peek() == "Not")
                            {
                                string token = operatorStack.Pop();
                                prefixCollection.Add(token);
                            }
                            operatorStack.Push(item);
                            break;
                        }
                    case "Or":
                        {
                            while (operatorStack.Count > 0 && (operatorStack.Peek() == "And" || operatorStack.Peek() == "Not"))
                            {
                                string token = operatorStack.Pop();
                                prefixCollection.Add(token);
                            }
                            operatorStack.Push(item);
                            break;
                        }
                    case "Not":
                        {
                            operatorStack.Push(item);
                            break;
                        }
                    default:
                        {
                            this._FeatureList.Add(item);
                            prefixCollection.Add(item);
                            break;
                        }
                }
            }

            //Add remaining operators to prefix collection
            while (operatorStack.Count != 0)
            {
                string token = operatorStack.Pop();
                prefixCollection.Add(token);
            }

            _PrefixArray = prefixCollection.ToArray();
            Array.Reverse(_PrefixArray);
        }
        #endregion
    }
}
