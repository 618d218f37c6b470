using TalnoLor.Logic.Objects;
using TalnoLor.Views.SchemeViews;
using Rhino.DocObjects;

namespace TalnoLor.DataAccessLayer
{
	static class repoFB2D
	{
	}
}
