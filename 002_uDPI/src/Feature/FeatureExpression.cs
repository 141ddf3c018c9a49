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

            Stack<Expression> featureStack = new Stack<Expression>();

            // walk through the prefix array from its end: a feature name is pushed, and an
            // operator takes its operands from the top of the stack, the leftmost first.
            for (int index = tokenArray.Length - 1; index >= 0; index--)
            {
                string token = tokenArray[index];
                switch (token)
                {
                    case "And":
                        Expression lhs = featureStack.Pop();
                        Expression rhs = featureStack.Pop();

                        Expression andExpr = Expression.AndAlso(lhs, rhs);
                        featureStack.Push(andExpr);
                        break;

                    case "Or":
                        lhs = featureStack.Pop();
                        rhs = featureStack.Pop();

                        Expression orExpr = Expression.OrElse(lhs, rhs);
                        featureStack.Push(orExpr);
                        break;

                    case "Not":
                        Expression expression = featureStack.Pop();
                        Expression notExpr = Expression.Not(expression);
                        featureStack.Push(notExpr);
                        break;
                    default:
                        // create the feature expression for the feature name
                        Expression featureExpr = Expression.Invoke(function, Expression.Constant(token));
                        featureStack.Push(featureExpr);
                        break;
                }
            }

            // should only have one expression left, with result we are trying to calculate.
            System.Diagnostics.Debug.Assert(featureStack.Count == 1);

            Expression composite = featureStack.Pop();
            Expression<Func<bool>> lambdaExpr = Expression.Lambda<Func<bool>>(composite);

            return lambdaExpr.Compile().Invoke();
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
