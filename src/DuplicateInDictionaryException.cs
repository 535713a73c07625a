/*
 * Exception type with the three usual constructors, passing message and inner exception on to
 * Exception.
 */
using System;

public class DuplicateInDictionaryException : Exception
{
    public DuplicateInDictionaryException() : base() { }
    public DuplicateInDictionaryException(string message) : base(message) { }
    public DuplicateInDictionaryException(string message, System.Exception inner) : base(message, inner) { }
}
