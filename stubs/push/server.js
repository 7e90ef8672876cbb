// Stands in for the push services that the announcements page (UserNotification.aspx) sends to:
// - Firebase Cloud Messaging's legacy HTTP send (https://fcm.googleapis.com/fcm/send, Web.config FcmUrl) on
//   http://127.0.0.1:PUSH_PORT (8097)/fcm/send: answers success;
// - Apple's binary push gateway (gateway[.sandbox].push.apple.com:2195, ApnsHost/ApnsSandboxHost/ApnsPort) on TLS
//   127.0.0.1:APNS_PORT (8098): takes the frames, answers nothing.
// Every request is kept in PUSH_DIR (run/push) as <timestamp>-<n>.json: service, method, url, headers, body (the APNs
// frames as hex and the JSON found in them). TLS uses a self-signed certificate for 127.0.0.1 made at the first start
// in PUSH_DIR (key.pem, cert.pem; the start adds it to Mono's trust store); the site's SslStream asks for TLS 1.0
// (SHA-1 signatures), so security level 0 lets it in. The page opens its APNs client certificate from site/AppleFiles
// (a .p12 with the password the code names): one is made there from the same key at the first start (3DES/SHA-1,
// the PKCS#12 that Mono reads).
'use strict';
const fs = require('fs');
const path = require('path');
const http = require('http');
const tls = require('tls');
const { execFileSync } = require('child_process');

const ROOT = path.resolve(__dirname, '..', '..');
const DIR = path.resolve(process.env.PUSH_DIR || path.join(ROOT, 'run', 'push'));
const HTTP_PORT = Number(process.env.PUSH_PORT || 8097), APNS_PORT = Number(process.env.APNS_PORT || 8098);
fs.mkdirSync(DIR, { recursive: true });
const key = path.join(DIR, 'key.pem'), cert = path.join(DIR, 'cert.pem');
if (!fs.existsSync(key) || !fs.existsSync(cert))
  execFileSync('openssl', ['req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-sha256', '-days', '3650', '-keyout', key, '-out', cert,
    '-subj', '/CN=127.0.0.1/O=Push stand-in', '-addext', 'subjectAltName=DNS:127.0.0.1,IP:127.0.0.1,DNS:localhost',
    '-addext', 'basicConstraints=critical,CA:TRUE', '-addext', 'keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign',
    '-addext', 'extendedKeyUsage=serverAuth,clientAuth'], { stdio: ['ignore', 'ignore', 'pipe'] });
const P12 = path.join(ROOT, 'site', 'AppleFiles', 'Rallerex_APNSKey_Distribution.p12');
if (!fs.existsSync(P12)) {
  fs.mkdirSync(path.dirname(P12), { recursive: true });
  execFileSync('openssl', ['pkcs12', '-export', '-inkey', key, '-in', cert, '-out', P12, '-passout', 'pass:YOUR_CERTIFICATE_PASSWORD',
    '-keypbe', 'PBE-SHA1-3DES', '-certpbe', 'PBE-SHA1-3DES', '-macalg', 'sha1']);
}

let count = 0;
function keep(record) {
  const name = `${new Date().toISOString().replace(/[-:.]/g, '')}-${++count}.json`;
  fs.writeFileSync(path.join(DIR, name + '.tmp'), JSON.stringify(record, null, 2) + '\n');
  fs.renameSync(path.join(DIR, name + '.tmp'), path.join(DIR, name));
  console.log(new Date().toISOString(), record.service, record.url || '');
}

http.createServer((req, res) => {
  let body = '';
  req.on('data', c => body += c);
  req.on('end', () => {
    keep({ service: 'fcm', method: req.method, url: req.url, headers: req.headers, body });
    const ok = req.url.split('?')[0] === '/fcm/send';
    res.writeHead(ok ? 200 : 404, { 'Content-Type': 'application/json' });
    res.end(JSON.stringify(ok ? { multicast_id: 1, success: 1, failure: 0, results: [{ message_id: 'm' + count }] } : { error: 'unknown' }));
  });
}).listen(HTTP_PORT, '127.0.0.1');
tls.createServer({ key: fs.readFileSync(key), cert: fs.readFileSync(cert), ciphers: 'DEFAULT@SECLEVEL=0', minVersion: 'TLSv1' }, socket => {
  const chunks = [];
  socket.on('data', c => chunks.push(c));
  socket.on('error', () => {});
  socket.on('close', () => {
    const raw = Buffer.concat(chunks), text = raw.toString('utf8'), start = text.indexOf('{');
    keep({ service: 'apns', hex: raw.toString('hex'), body: start < 0 ? '' : text.slice(start) });
  });
}).listen(APNS_PORT, '127.0.0.1');
console.log(`push stand-ins: FCM http ${HTTP_PORT}, APNs TLS ${APNS_PORT}; requests in ${DIR}`);
