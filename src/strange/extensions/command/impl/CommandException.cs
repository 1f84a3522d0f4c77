/*
 * Exception raised for command errors that carries a CommandExceptionType next to the message. The
 * parameterless constructor leaves type at its default value.
 */
using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.injector.api;
using strange.extensions.pool.api;
using strange.extensions.mediation.api;
using strange.framework.api;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
	public class CommandException : Exception
	{
		public CommandException() : base()
		{
		}

		public CommandException(string message, CommandExceptionType exceptionType) : base (message)
		{
			type = exceptionType;
		}

		/// <summary>
		/// Settable after construction, so a handler can read or change the category.
		/// </summary>
		public CommandExceptionType type { get; set; }
	}
}
