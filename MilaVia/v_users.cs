/*
 * Declares v_users as an empty internal class, with warning 1591 suppressed around it.
 */
#pragma warning disable 1591

namespace MilaVia {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;

	internal class v_users
	{
	}
}
#pragma warning restore 1591
