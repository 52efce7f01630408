/*
 * Signature for a handler given a function name and an argument array, returning its result as
 * object.
 */
namespace ExpressionEvaluation;

public delegate object AdditionalFunctionHandler(string strName, object[] a_params);
