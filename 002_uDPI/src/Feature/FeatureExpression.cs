namespace uDPI.Feature
{
    #region Using Directives.

    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using uDPI.Util;

    #endregion

    /// <summary>
    ///  FeatureExpression Class is used to match a specific Expression.
    /// </summary>
    public class FeatureExpression : IExpression
    {
        #region Data members

        /// <summary>
        ///  FeatureManager Instance.
        /// </summary>
        private IFeatureManager _FeatureManager = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FeatureExpression class.
        /// </summary>
        /// <param name="featureManager">Feature Manager Instance</param>
        public FeatureExpression(IFeatureManager featureManager)
        {
            _FeatureManager = featureManager;
        }

        #endregion
        #region Private Methods.

        /// <summary>
        /// IsFeatureEnabled - is the main interface of the feature Subsystem.
        /// It checks whether the Featurename exists in the List of featureManager.
        /// if the featurename exists, returns the corresponding feature class Isfeatureenabled method.
        /// </summary>
        /// <param name="name">Name of the Feature</param>
        /// <returns>true if condition is not null, otherwise false.</returns>
        private bool IsFeatureEnabled(string name)
        {
            return _FeatureManager.IsFeatureEnabled(name);
        }
        /// <summary>
        /// uses the EvaluateFeatureExpression to match the dpi feature expression to the device feature.
        /// </summary>
        /// <param name="expressionString">Feature set expression.</param>
        /// <returns>True if match otherwise false.</returns>
        private bool Resolve(string expressionString)
        {
            Guard.StringNotNullOrEmpty(expressionString, "expressionString");

            // parse input string to an array of token strings in prefix notation
            ExpressionParser parser = new ExpressionParser(expressionString);
            string[] tokenArray = parser.PrefixArray;

            // this lambda represents the predicate we are going to check for every feature.
            Expression<Func<string, bool>> function = name => IsFeatureEnabled(name);

            Stack<string> tokenStack = new Stack<string>();
            Stack<Expression> featureStack = new Stack<Expression>();

            // walk through the token array
            foreach (string token in tokenArray)
            {
                switch (token)
                {
                    case "And":
                    case "Or":
                    case "Not":
                        // remember operators on the stack
                        tokenStack.Push(token);
                        break;
                    default:
                        // if top operator is a 'not' operator, consume it and
                        // create a operator expression not the feature name.
                        if (tokenStack.Count > 0 && tokenStack.Peek() == "Not")
                        {
                            tokenStack.Pop();   // pop "not"

                            // create feature expression for the feature name
                            Expression featureCall = Expression.Invoke(function, Expression.Constant(token));

                            // push 'not' unary expression with feature expression on top off the stack
                            Expression featureExpr = Expression.Not(featureCall);
                            featureStack.Push(featureExpr);
                        }
                        else
                        {
                            // for all other cases (no 'not' operator on top), create the feature expression.
                            Expression featureExpr = Expression.Invoke(function, Expression.Constant(token));
                            featureStack.Push(featureExpr);
                        }
                        break;
                }
            }

            // perform postfix processing using feature stack to store intermediate results
            while (tokenStack.Count > 0)
            {
                // pop next operator from top of stack
                string token = tokenStack.Pop();

                switch (token)
                {
                    case "And":
                        Expression rhs = featureStack.Pop();
                        Expression lhs = featureStack.Pop();

                        Expression andExpr = Expression.AndAlso(lhs, rhs);
                        featureStack.Push(andExpr);
                        break;

                    case "Or":
                        rhs = featureStack.Pop();
                        lhs = featureStack.Pop();

                        Expression orExpr = Expression.OrElse(lhs, rhs);
                        featureStack.Push(orExpr);
                        break;

                    case "Not":
                        Expression expression = featureStack.Pop();
                        Expression notExpr = Expression.Not(expression);
                        featureStack.Push(notExpr);
                        break;
                    default:
                        break;
                }
            }

            // should only have one expression left, with result we are trying to calculate.
            System.Diagnostics.Debug.Assert(featureStack.Count == 1);

            Expression composite = featureStack.Pop();
            Expression<Func<bool>> lambdaExpr = Expression.Lambda<Func<bool>>(composite);

            bool result = lambdaExpr.Compile().Invoke();
            return (result);
        }
        #endregion

        #region Methods.

        /// <summary>
        /// EvaluateFeatureExpression - calls the resolve function to match the given
        /// expression
        /// </summary>
        /// <param name="expression">Expression to Evaluate.</param>
        /// <returns>True if match, otherwise false.</returns>
        public bool Evaluate(string expression)
        {
            return Resolve(expression);
        }

        #endregion
    }
}
