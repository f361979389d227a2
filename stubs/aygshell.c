/* Stand-in for AYGShell.dll, the Windows Mobile shell, which this desktop lacks.
   SHFullScreen changes nothing and reports success (TRUE); the form itself hides its menu. */
int SHFullScreen(void *hwndRequester, unsigned int dwState)
{
	return 1;
}
