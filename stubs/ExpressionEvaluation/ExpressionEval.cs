// Stands in for ExpressionEval of the ExpressionEvaluation library, which no package registry serves.
using System.Globalization;

namespace ExpressionEvaluation;

/// <summary>
/// Evaluates arithmetic expressions: numbers, + - * /, parentheses and signs.
/// </summary>
/// <remarks>
/// A number takes either a comma or a dot as its decimal mark and no digit grouping, so that an
/// expression typed in German or in English reads the same. Arithmetic is done in
/// <see cref="decimal"/>, the type amounts are kept in.
/// </remarks>
public class ExpressionEval
{
    private readonly string _text;
    private int _pos;

    private ExpressionEval(string expression)
    {
        _text = expression;
    }

    /// <summary>
    /// The value of the expression: a <see cref="decimal"/>, or <see langword="null"/> when the
    /// expression is empty.
    /// </summary>
    /// <exception cref="FormatException">the expression is not well formed</exception>
    /// <exception cref="DivideByZeroException">the expression divides by zero</exception>
    /// <exception cref="OverflowException">a value leaves the range of <see cref="decimal"/></exception>
    public static object? Evaluate(string expression)
    {
        if (string.IsNullOrWhiteSpace(expression))
        {
            return null;
        }

        var eval = new ExpressionEval(expression);
        decimal value = eval.Sum();
        eval.SkipWhite();
        if (eval._pos < eval._text.Length)
        {
            throw eval.Unexpected();
        }
        return value;
    }

    // sum := product (('+' | '-') product)*
    private decimal Sum()
    {
        decimal value = Product();
        while (true)
        {
            char op = Peek();
            if (op == '+')
            {
                _pos++;
                value += Product();
            }
            else if (op == '-')
            {
                _pos++;
                value -= Product();
            }
            else
            {
                return value;
            }
        }
    }

    // product := signed (('*' | '/') signed)*
    private decimal Product()
    {
        decimal value = Signed();
        while (true)
        {
            char op = Peek();
            if (op == '*')
            {
                _pos++;
                value *= Signed();
            }
            else if (op == '/')
            {
                _pos++;
                value /= Signed();
            }
            else
            {
                return value;
            }
        }
    }

    // signed := ('+' | '-') signed | primary
    private decimal Signed()
    {
        char sign = Peek();
        if (sign == '-')
        {
            _pos++;
            return -Signed();
        }
        if (sign == '+')
        {
            _pos++;
            return Signed();
        }
        return Primary();
    }

    // primary := number | '(' sum ')'
    private decimal Primary()
    {
        char c = Peek();
        if (c == '(')
        {
            _pos++;
            decimal value = Sum();
            if (Peek() != ')')
            {
                throw Unexpected();
            }
            _pos++;
            return value;
        }
        if (char.IsAsciiDigit(c) || c == '.' || c == ',')
        {
            return Number();
        }
        throw Unexpected();
    }

    // number := digits [mark digits] | mark digits, mark being ',' or '.'
    private decimal Number()
    {
        int start = _pos;
        bool hasMark = false;
        bool hasDigit = false;
        while (_pos < _text.Length)
        {
            char c = _text[_pos];
            if (char.IsAsciiDigit(c))
            {
                hasDigit = true;
            }
            else if ((c == '.' || c == ',') && !hasMark)
            {
                hasMark = true;
            }
            else
            {
                break;
            }
            _pos++;
        }
        if (!hasDigit)
        {
            _pos = start;
            throw Unexpected();
        }
        string number = _text.Substring(start, _pos - start).Replace(',', '.');
        return decimal.Parse(number, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
    }

    private char Peek()
    {
        SkipWhite();
        return _pos < _text.Length ? _text[_pos] : '\0';
    }

    private void SkipWhite()
    {
        while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
        {
            _pos++;
        }
    }

    private FormatException Unexpected()
    {
        return _pos < _text.Length
            ? new FormatException($"Unexpected '{_text[_pos]}' at position {_pos + 1} of \"{_text}\".")
            : new FormatException($"Unexpected end of \"{_text}\".");
    }
}
