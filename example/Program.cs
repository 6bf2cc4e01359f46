// The start: reads the commands of a session from standard input, one a line (see README.md).
var session = new Session(System.Console.WriteLine);
string line;
while ((line = System.Console.ReadLine()) != null) session.Do(line);
