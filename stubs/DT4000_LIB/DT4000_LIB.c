/* DT4000_LIB stand-in: replaces the DT4000 terminal maker's library (DT4000_LIB.dll) here.
 * It holds only the four calls that ObjectModel's DTItem makes, in the signatures of its DllImports,
 * and does their work over a plain TCP connection to the terminal. Written for ObjectModel, not the maker's code.
 * DT4000_LIB.targets builds it as DT4000_LIB.dll.so beside the program that loads it. */
#include <netinet/in.h>
#include <poll.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

/* Opens a TCP connection to the terminal at IpAddress (network order, as inet_addr gives it) and Port,
 * waiting cTime seconds at most. Returns the connection's socket as the handle, 0 when it cannot connect. */
int InitialDT4000(int IpAddress, int Port, short cTime)
{
	struct sockaddr_in address = { 0 };
	struct timeval wait = { cTime, 0 };
	int handle = socket(AF_INET, SOCK_STREAM, 0);

	if (handle < 0)
		return 0;
	address.sin_family = AF_INET;
	address.sin_addr.s_addr = (in_addr_t)IpAddress;
	address.sin_port = htons((unsigned short)Port);
	setsockopt(handle, SOL_SOCKET, SO_SNDTIMEO, &wait, sizeof wait);
	if (connect(handle, (struct sockaddr *)&address, sizeof address) != 0)
	{
		close(handle);
		return 0;
	}
	return handle;
}

/* 1 while the connection is open, 0 once the terminal has closed it or when the handle is none. */
int GetConnectStatus(int pDT4000, short cTime)
{
	struct pollfd state = { pDT4000, POLLIN, 0 };
	char next;

	if (pDT4000 <= 0 || poll(&state, 1, 0) < 0 || (state.revents & (POLLERR | POLLHUP | POLLNVAL)))
		return 0;
	if ((state.revents & POLLIN) && recv(pDT4000, &next, 1, MSG_PEEK) <= 0)
		return 0;
	return 1;
}

/* Waits up to cBlock seconds for at most DataLen bytes from the terminal.
 * Returns how many came, 0 when none came, -1 on an error. */
int GetDataFromEthernet(int pDT4000, short sData, int DataLen, short cBlock)
{
	char data[4096];
	struct pollfd state = { pDT4000, POLLIN, 0 };
	int ready;

	if (pDT4000 <= 0)
		return -1;
	ready = poll(&state, 1, cBlock * 1000);
	if (ready <= 0)
		return ready;
	if (DataLen > (int)sizeof data)
		DataLen = sizeof data;
	return (int)recv(pDT4000, data, DataLen, 0);
}

/* Closes the connection: 1 when done, 0 otherwise. */
int ExitDT4000(int pDT4000)
{
	return pDT4000 > 0 && close(pDT4000) == 0;
}
