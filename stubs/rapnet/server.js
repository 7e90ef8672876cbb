// Stands in for Rapnet's DiamondManager SOAP service (https://technet.rapaport.com/webservices/Upload/DiamondManager.asmx,
// the site's MainWebsite.RapnetService.DiamondManagerSoapClient, pointed here by Web.config's RapnetServiceUrl) on
// https://127.0.0.1:RAPNET_PORT (8094): the client's binding asks for HTTPS, so it serves a self-signed certificate for
// 127.0.0.1 made at its first start in RAPNET_DIR (run/rapnet: key.pem, cert.pem; the start adds it to Mono's trust store).
// It answers the operations the site calls after a sale (Rapnet.DeleteStock):
// - Login (Username, Password; any non-empty pair) → an AuthenticationTicketHeader SOAP header with a new ticket;
// - DeleteLots (that ticket; Parameters ByField StockNum, FieldValueList "a,b") → DeleteLotsResult {Result Successful,
//   ResultDescription}; the lots are kept in RAPNET_DIR/lots.json as {stock number: "listed" | "deleted"} (lots listed
//   there by hand become "deleted"; others are reported as not found).
// Mono's WCF client does not read the reply headers of XmlSerializer operations, so the site never holds the ticket and
// sends DeleteLots without one: such a call is taken as from the account that last logged in. An unknown ticket, a
// call before any log-in, or another operation gets a SOAP fault. Every request is appended to calls.log as one
// JSON line {time, operation, user, ticket (sent | none), lots}.
'use strict';
const https = require('https');
const fs = require('fs');
const path = require('path');
const { execFileSync } = require('child_process');

const PORT = Number(process.env.RAPNET_PORT || 8094);
const DIR = path.resolve(process.env.RAPNET_DIR || path.join(__dirname, '..', '..', 'run', 'rapnet'));
const LOTS = path.join(DIR, 'lots.json');
fs.mkdirSync(DIR, { recursive: true });
const key = path.join(DIR, 'key.pem'), cert = path.join(DIR, 'cert.pem');
if (!fs.existsSync(key) || !fs.existsSync(cert))
  execFileSync('openssl', ['req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-sha256', '-days', '3650', '-keyout', key, '-out', cert,
    '-subj', '/CN=127.0.0.1/O=Rapnet stand-in', '-addext', 'subjectAltName=DNS:127.0.0.1,IP:127.0.0.1,DNS:localhost',
    '-addext', 'basicConstraints=critical,CA:TRUE', '-addext', 'keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign',
    '-addext', 'extendedKeyUsage=serverAuth'], { stdio: ['ignore', 'ignore', 'pipe'] });

const tickets = {};
let lastLogin;
const NS = 'http://technet.rapaport.com/';
const esc = s => String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
const field = (xml, name) => ((xml.match(new RegExp(`<(?:\\w+:)?${name}\\b[^>]*>([^<]*)<`)) || [])[1] || '')
  .replace(/&lt;/g, '<').replace(/&gt;/g, '>').replace(/&amp;/g, '&');
const envelope = (header, body) => '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">' +
  (header ? `<soap:Header>${header}</soap:Header>` : '') + `<soap:Body>${body}</soap:Body></soap:Envelope>`;
const fault = text => envelope('', `<soap:Fault><faultcode>soap:Client</faultcode><faultstring>${esc(text)}</faultstring></soap:Fault>`);

function answer(op, xml, log) {
  if (op === 'Login') {
    const user = field(xml, 'Username');
    log.user = user;
    if (!user || !field(xml, 'Password')) return fault('Invalid username or password');
    const ticket = 'RT' + Math.random().toString(36).slice(2);
    tickets[ticket] = lastLogin = user;
    return envelope(`<AuthenticationTicketHeader xmlns="${NS}"><Ticket>${ticket}</Ticket></AuthenticationTicketHeader>`, `<LoginResponse xmlns="${NS}"/>`);
  }
  // The ticket as .NET's XmlSerializer writes it (Ticket) or as Mono's WCF writes the [Serializable] header (ticketField).
  const ticket = field(xml, 'Ticket') || field(xml, 'ticketField');
  const user = log.user = ticket ? tickets[ticket] : lastLogin;
  log.ticket = ticket ? 'sent' : 'none';
  if (!user) return fault('Not logged in: no valid AuthenticationTicketHeader');
  if (op !== 'DeleteLots') return fault('Operation not supported by the stand-in: ' + op);
  const lots = fs.existsSync(LOTS) ? JSON.parse(fs.readFileSync(LOTS, 'utf8')) : {};
  const asked = log.lots = field(xml, 'FieldValueList').split(',').map(s => s.trim()).filter(Boolean);
  const found = asked.filter(l => lots[l] === 'listed'), missing = asked.filter(l => lots[l] !== 'listed');
  found.forEach(l => lots[l] = 'deleted');
  fs.writeFileSync(LOTS, JSON.stringify(lots, null, 1));
  const text = `${found.length} lot(s) deleted${found.length ? ': ' + found.join(',') : ''}` + (missing.length ? `; not found: ${missing.join(',')}` : '');
  return envelope('', `<DeleteLotsResponse xmlns="${NS}"><DeleteLotsResult><Result>Successful</Result>` +
    `<ResultDescription>${esc(text)}</ResultDescription></DeleteLotsResult></DeleteLotsResponse>`);
}

https.createServer({ key: fs.readFileSync(key), cert: fs.readFileSync(cert) }, (req, res) => {
  let xml = '';
  req.on('data', c => xml += c);
  req.on('end', () => {
    const op = ((req.headers.soapaction || '').replace(/"/g, '').split('/').pop()) || 'unknown';
    const log = { time: new Date().toISOString(), operation: op };
    const reply = answer(op, xml, log);
    fs.appendFileSync(path.join(DIR, 'calls.log'), JSON.stringify(log) + '\n');
    console.log(log.time, op, log.user || '', reply.includes('soap:Fault') ? 'fault' : 'ok');
    res.writeHead(reply.includes('soap:Fault') ? 500 : 200, { 'Content-Type': 'text/xml; charset=utf-8' });
    res.end(reply);
  });
}).listen(PORT, '127.0.0.1', () => console.log(`Rapnet stand-in on https://127.0.0.1:${PORT}, lots in ${LOTS}`));
