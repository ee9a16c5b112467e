/*
 * Declares exceptions for failed order saving and deletion. Each has a default message plus the
 * usual constructors that take a message, or a message and an inner exception.
 */
using Belbeza.ViewModels.Helpers;
using Belbeza.Utils;
using System.Collections.Concurrent;
namespace Belbeza.ViewModels;

public class OrderSavingException : Exception
{
    public OrderSavingException() : base("Error saving an order.") { }

    public OrderSavingException(string message) : base(message) { }

    public OrderSavingException(string message, Exception innerException): base(message, innerException) { }
}

public class OrderDeletionException : Exception
{
    public OrderDeletionException() : base("Error deleting an order.") { }

    public OrderDeletionException(string message) : base(message) { }

    public OrderDeletionException(string message, Exception innerException) : base(message, innerException) { }
}
