namespace Lanredor.Network
{
	// Told the result of each reachability check of the content server.
	public interface INetworkInformationsObserver
	{
		void NetworkChecked(bool reachable);
	}
}
