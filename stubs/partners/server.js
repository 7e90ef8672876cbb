// Stands in for the outside servers of the salesperson tools, each at the Web.config setting that names it:
// - the Hong Kong partner's stock API (HKApiUrl, http://127.0.0.1:4590/api): auth/login, diamapi/getcustomstock,
//   diamapi/getsoldstock; the USA/Belgium stock feed (USAApiUrl, .../api/belgium): get-token, botswana-inhand-onmemo,
//   consign-inhand-onmemo, botswana-sold, consign-sold. Each answers one stone per packet number asked for.
// - Firebase Cloud Messaging's legacy HTTP send (FcmUrl, .../fcm/send): answers success.
// - Apple's binary push gateway (ApnsHost/ApnsPort, TLS on 127.0.0.1:4591): takes the frames, answers nothing.
// - Rapnet's DiamondManager SOAP service (RapnetUrl, https://127.0.0.1:4592/...): Login gives a ticket, DeleteLots
//   answers Successful; other actions answer Successful too.
// Every request is kept in PARTNERS_DIR (run/partners) as <timestamp>-<n>.json: service, method, url, headers, body
// (the push frames as hex and the JSON found in them). TLS uses the SMTP stand-in's certificate (run/smtp), which the
// start adds to Mono's trust store; Mono speaks TLS 1.0 with SHA-1 signatures, so security level 0 lets it in.
// The push page opens its APNs client certificate from site/AppleFiles (a .p12 with the password the code names):
// one is made there from the same key at the first start (3DES/SHA-1, the PKCS#12 that Mono reads).
'use strict';

const fs = require('fs');
const path = require('path');
const http = require('http');
const https = require('https');
const tls = require('tls');
const { execFileSync } = require('child_process');

const ROOT = path.resolve(__dirname, '..', '..');
const DIR = path.resolve(process.env.PARTNERS_DIR || path.join(ROOT, 'run', 'partners'));
const TLS_DIR = path.resolve(process.env.SMTP_TLS_DIR || path.join(ROOT, 'run', 'smtp'));
const [HTTP_PORT, APNS_PORT, RAPNET_PORT] = [4590, 4591, 4592].map((p, i) =>
  Number(process.env[['PARTNERS_PORT', 'APNS_PORT', 'RAPNET_PORT'][i]] || p));
const TLS_OPTS = {
  key: fs.readFileSync(path.join(TLS_DIR, 'key.pem')), cert: fs.readFileSync(path.join(TLS_DIR, 'cert.pem')),
  ciphers: 'DEFAULT@SECLEVEL=0', minVersion: 'TLSv1',
};

const P12 = path.join(ROOT, 'site', 'AppleFiles', 'Rallerex_APNSKey_Distribution.p12');
if (!fs.existsSync(P12)) {
  fs.mkdirSync(path.dirname(P12), { recursive: true });
  execFileSync('openssl', ['pkcs12', '-export', '-inkey', path.join(TLS_DIR, 'key.pem'), '-in', path.join(TLS_DIR, 'cert.pem'),
    '-out', P12, '-passout', 'pass:YOUR_CERTIFICATE_PASSWORD', '-keypbe', 'PBE-SHA1-3DES', '-certpbe', 'PBE-SHA1-3DES', '-macalg', 'sha1']);
}

let count = 0;
function keep(record) {
  const name = `${new Date().toISOString().replace(/[-:.]/g, '')}-${++count}.json`;
  fs.writeFileSync(path.join(DIR, name + '.tmp'), JSON.stringify(record, null, 2) + '\n');
  fs.renameSync(path.join(DIR, name + '.tmp'), path.join(DIR, name));
  console.log(new Date().toISOString(), record.service, record.method || '', record.url || '');
}

function parse(body) {
  try { return JSON.parse(body); } catch (e) { return Object.fromEntries(new URLSearchParams(body)); }
}

const packets = list => (Array.isArray(list) ? list : String(list || '').split(',')).map(p => p.trim()).filter(p => p);

// One stone per packet number asked for, in the shape each API gives.
function hkStone(p) {
  return { packetNo: p, stage: 'A', transTime: '2030-01-10T10:00:00', weight: 1.01, description: 'BR D VS1 EX EX EX', rate: 10000,
    disc_Perc: '-30', netRate: '7000', salesman: 'HK Seller', releaseTime: '', comments: '', location: 'HONG KONG',
    CustomerName: 'HK Customer', certiNo: 'C' + p };
}
function hkSold(p) {
  return { PacketNo: p, TransDate: '2030-01-12T10:00:00', Weight: 1.01, Description: 'BR D VS1', Rate: 10000, disc_Perc: -30,
    LessPer: '0', NetRate: 7000, NetValue: 7070, Salesman: 'HK Seller', IsBranchTransfer: 'N', DueDate: '2030-02-12T00:00:00',
    Comments: '', Location: 'HONG KONG', CustomerName: 'HK Buyer', CertiNo: 'C' + p };
}
function usaRecord(p, type) {
  return { PacketNo: p, Stage: type, TransTime: '2030-01-10T10:00:00', Weight: 1.01, Description: 'BR D VS1', Rate: 10000, Disc: -30,
    LessPer: '0', NetRate: 7000, NetValue: 7070, Salesman: 'USA Seller', IsBranchTransfer: 'N', DueDate: '2030-02-10T00:00:00',
    ReleaseTime: '', Comments: '', Location: 'U.S.A.', Customer: 'USA Customer', ReportNo: 'C' + p, Pur_Acrep: '', Lab: 'GIA' };
}

function answer(url, req) {
  const u = url.replace(/\?.*$/, '');
  if (u.endsWith('/fcm/send')) return { multicast_id: 1, success: 1, failure: 0, results: [{ message_id: 'm' + count }] };
  if (u.endsWith('/auth/login')) return { success: true, data: { token: 'hk-token', name: 'stand-in' }, error: null };
  if (u.endsWith('/diamapi/getcustomstock')) return { success: true, data: packets(req.itemCD).map(hkStone), error: null };
  if (u.endsWith('/diamapi/getsoldstock')) return { success: true, data: packets(req.itemCD).map(hkSold), error: null };
  if (u.endsWith('/belgium/get-token')) return { token: 'usa-token' };
  const usa = u.match(/\/belgium\/(botswana|consign)-(inhand-onmemo|sold)$/);
  if (usa) return { record: packets(req.report || req.packet).map(p => usaRecord(p, usa[1] === 'botswana' ? 'MEMO' : 'CONS')), message: 'OK', code: 200 };
  return null;
}

function handler(service) {
  return (req, res) => {
    const chunks = [];
    req.on('data', c => chunks.push(c));
    req.on('end', () => {
      const body = Buffer.concat(chunks).toString('utf8');
      keep({ service, method: req.method, url: req.url, headers: req.headers, body });
      if (service === 'rapnet') {
        const action = String(req.headers.soapaction || '').replace(/"/g, '').split('/').pop();
        const header = action === 'Login'
          ? '<soap:Header><AuthenticationTicketHeader xmlns="http://technet.rapaport.com/"><Ticket>rapnet-ticket</Ticket></AuthenticationTicketHeader></soap:Header>' : '';
        const result = `<${action}Result><Result>Successful</Result><ResultDescription>${action === 'DeleteLots' ? 'Lots deleted' : 'Done'}</ResultDescription></${action}Result>`;
        res.writeHead(200, { 'Content-Type': 'text/xml; charset=utf-8' });
        res.end('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">' + header +
          `<soap:Body><${action}Response xmlns="http://technet.rapaport.com/">${action === 'Login' ? '' : result}</${action}Response></soap:Body></soap:Envelope>`);
        return;
      }
      const out = answer(req.url, parse(body));
      res.writeHead(out ? 200 : 404, { 'Content-Type': 'application/json' });
      res.end(JSON.stringify(out || { error: 'unknown' }));
    });
  };
}

fs.mkdirSync(DIR, { recursive: true });
http.createServer(handler('http')).listen(HTTP_PORT, '127.0.0.1');
https.createServer(TLS_OPTS, handler('rapnet')).listen(RAPNET_PORT, '127.0.0.1');
tls.createServer(TLS_OPTS, socket => {
  const chunks = [];
  socket.on('data', c => chunks.push(c));
  socket.on('error', () => {});
  socket.on('close', () => {
    const raw = Buffer.concat(chunks), text = raw.toString('utf8'), start = text.indexOf('{');
    keep({ service: 'apns', hex: raw.toString('hex'), body: start < 0 ? '' : text.slice(start) });
  });
}).listen(APNS_PORT, '127.0.0.1');
console.log(`partner stand-ins: http ${HTTP_PORT}, apns ${APNS_PORT}, rapnet ${RAPNET_PORT}; requests in ${DIR}`);

process.on('SIGTERM', () => process.exit(0));
process.on('SIGINT', () => process.exit(0));
