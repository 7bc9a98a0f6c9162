// The challenge scene ("alternative").
static class AlternativeScene
{
	public static void Build()
	{
	}
}
